using System;
using System.Collections.Generic;

public static class TextParser
{
    /// <summary>
    /// "a=1&amp;b=2" to its pairs, the values unescaped.
    /// </summary>
    public static Dictionary<string, string> ParseUrl(string text)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        foreach (string pair in text.Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0)
                dict[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
        }
        return dict;
    }

    /// <summary>
    /// One "key&lt;sep&gt;value" a line, both trimmed; blank lines and lines that start with '#' or
    /// "//" are skipped.
    /// </summary>
    public static Dictionary<string, string> ParseIni(string text, Dictionary<string, string> dict = null, char sep = ':')
    {
        if (dict == null)
            dict = new Dictionary<string, string>();
        foreach (string line in text.Split('\n'))
        {
            string s = line.Trim();
            int pos = s.IndexOf(sep);
            if (s.StartsWith("#") || s.StartsWith("//") || pos <= 0)
                continue;
            dict[s.Substring(0, pos).Trim()] = s.Substring(pos + 1).Trim();
        }
        return dict;
    }
}
