using System.Collections.Generic;

public static class Config
{
    /// <summary>
    /// The platform config (config.txt), set by the loader once it is fetched.
    /// </summary>
    public static Dictionary<string, string> cfgs;

    public static string res_url = "http://static.config-host.example/keep_ab/";

    public const string ShareAssetPath = "share_res";

    public static string ServerVersionConfigUrl
    {
        get { return res_url + "config.txt"; }
    }

    public static string ShareAssetbundlesUrl
    {
        get { return PrivateAssetbundlesUrl(ShareAssetPath); }
    }

    public static string PrivateAssetbundlesUrl(string dir)
    {
        return res_url + dir + "/";
    }
}
