/// <summary>
/// The player's settings, kept in a local file that Save writes only when something changed.
/// </summary>
public static class MyPlayerPrefs
{
    static LocalIniFile _prefs = new LocalIniFile();
    static bool _changed;

    public static void Load(string pathname)
    {
        _prefs.Load(pathname);
        _changed = false;
    }

    public static string GetString(string key)
    {
        return _prefs.Get(key);
    }

    public static void SetString(string key, string value)
    {
        if (_prefs.Get(key) == value)
            return;
        _prefs.Put(key, value);
        _changed = true;
    }

    public static void Save()
    {
        if (!_changed)
            return;
        _prefs.Save();
        _changed = false;
    }
}
