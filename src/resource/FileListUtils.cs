using System;
using System.Collections.Generic;

namespace resource
{
    public static class FileListUtils
    {
        /// <summary>
        /// One "rel_pathname,ver,size" a line, blank lines skipped; any other line throws a
        /// FormatException.
        /// </summary>
        public static Dictionary<string, FileInfo> ParseFilelist(string basepath, string text)
        {
            Dictionary<string, FileInfo> files = new Dictionary<string, FileInfo>();
            foreach (string line in text.Split('\n'))
            {
                string s = line.Trim();
                if (s.Length == 0)
                    continue;
                string[] parts = s.Split(',');
                if (parts.Length != 3)
                    throw new FormatException("bad filelist line: " + s);
                files[parts[0]] = new FileInfo { basepath = basepath, rel_pathname = parts[0], ver = parts[1], size = long.Parse(parts[2]) };
            }
            return files;
        }

        /// <summary>
        /// A version that is not a number counts as 0.
        /// </summary>
        public static uint ParseVer(string ver)
        {
            uint v;
            uint.TryParse(ver, out v);
            return v;
        }
    }
}
