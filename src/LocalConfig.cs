/// <summary>
/// A developer's own resource server, used in place of Config.res_url when switched on.
/// </summary>
public static class LocalConfig
{
    public static bool use_local_res_url = false;
    public static string res_url = "http://localhost/keep_ab/";
}
