/// <summary>
/// Holds the one loading screen that BaseMain drives with scene progress.
/// </summary>
public static class BaseMM
{
    public static BigLoading big_loading = new BigLoading();
}
