/*
 * Keeps key:value pairs in memory and writes them back to the file given to Load. Load must come
 * before Save, since Save writes to the path that Load remembered. Set rewrites the whole file at
 * once, while Put only changes memory, which lets MyPlayerPrefs group several changes into one
 * write.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// A local "key:value" file; a file that is missing loads empty, and each Set writes it.
/// </summary>
public class LocalIniFile
{
    string _pathname;
    Dictionary<string, string> _dict = new Dictionary<string, string>();

    public void Load(string pathname)
    {
        _pathname = pathname;
        // Clearing first means that loading another path drops the old keys.
        _dict.Clear();
        if (File.Exists(pathname))
            TextParser.ParseIni(File.ReadAllText(pathname), _dict);
    }

    public string Get(string key)
    {
        string value;
        _dict.TryGetValue(key, out value);
        return value;
    }

    public void Set(string key, string value)
    {
        Put(key, value);
        Save();
    }

    internal void Put(string key, string value)
    {
        _dict[key] = value;
    }

    public void Save()
    {
        File.WriteAllLines(_pathname, _dict.Select(kv => kv.Key + ":" + kv.Value));
    }

    public string GetFlistVer(string name)
    {
        return Get(name);
    }

    public void SetFlistVer(string name, string ver)
    {
        Set(name, ver);
    }

    public string GetDllVer()
    {
        return Get("dll_ver");
    }

    public void SetDllVer(string ver)
    {
        Set("dll_ver", ver);
    }
}
