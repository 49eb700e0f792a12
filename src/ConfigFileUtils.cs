/*
 * Looks up a key in the config map, giving null when it is absent.
 */
using System.Collections.Generic;

public static class ConfigFileUtils
{
    public static string GetOldestVersion(Dictionary<string, string> cfgs, string key)
    {
        string value;
        cfgs.TryGetValue(key, out value);
        return value;
    }
}
