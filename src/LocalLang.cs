using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The strings of the chosen language, from StreamingAssets/lang/&lt;lang_id&gt;.txt, one
/// "key=value" a line.
/// </summary>
public static class LocalLang
{
    static Dictionary<string, string> _strings = new Dictionary<string, string>();

    public static void Load()
    {
        string pathname = Path.Combine(Application.streamingAssetsPath, "lang", BuilderConfig.lang_id + ".txt");
        _strings = TextParser.ParseIni(File.ReadAllText(pathname), null, '=');
        Log.LogInfo("LocalLang.Load, pathname:{0}, count:{1}", pathname, _strings.Count);
    }

    /// <summary>
    /// A missing key gives the key itself.
    /// </summary>
    public static string GetLang(string key)
    {
        string value;
        return _strings.TryGetValue(key, out value) ? value : key;
    }
}
