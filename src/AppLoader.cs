/// <summary>
/// Shared slots for the version files; BaseMain reads the remote one's resource version.
/// </summary>
public static class AppLoader
{
    /// <summary>
    /// The local version file.
    /// </summary>
    public static LocalIniFile local_version_info;
    /// <summary>
    /// The remote config entry.
    /// </summary>
    public static RemoteIniFile remote_version_info1;
}
