/// <summary>
/// Loaded and total amounts that BigLoading formats; CacheLoader reports bytes.
/// </summary>
public interface IProgress
{
    float GetLoaded();
    float GetTotal();
}
