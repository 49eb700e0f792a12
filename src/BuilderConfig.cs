/// <summary>
/// The values the build sets for this app and channel.
/// </summary>
public static class BuilderConfig
{
    public static string app_id = "game";
    public static string local_version = "1.0.0";
    public static string lang_id = "en";
    public static string area_id = "global";
    public static string os_name = "android";
    public static bool is_app_store = false;

    // 联运渠道: its name, and its numeric id that picks the channel's line in a config entry
    public static string ly_name_id = "ly_default";
    public static int ly_id = 1001;

    public static string GetAppId()
    {
        return app_id;
    }

    public static string GetVersionAndLianYun()
    {
        return local_version + "-" + ly_name_id;
    }

    public static string GetAppBinName(string ver)
    {
        return app_id + "_" + ver + ".apk";
    }
}
