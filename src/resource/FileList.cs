using System;
using System.Collections;
using System.Collections.Generic;

namespace resource
{
    /// <summary>
    /// The files of a resource folder by their relative path, in the filelist's order.
    /// </summary>
    public class FileList
    {
        public const string Filename = "filelist.txt";

        public Dictionary<string, FileInfo> rel_pathname_map = new Dictionary<string, FileInfo>();

        /// <summary>
        /// The app's filelist for a texture quality (1, 2).
        /// </summary>
        public static string GetFilename(int quality)
        {
            return "filelist" + quality + ".txt";
        }

        public bool HasError { get; private set; }

        public int Count { get { return rel_pathname_map.Count; } }

        public IEnumerator Parse(string basepath, string text)
        {
            try
            {
                rel_pathname_map = FileListUtils.ParseFilelist(basepath, text);
            }
            catch (FormatException e)
            {
                Log.LogError("FileList.Parse, " + e.Message);
                HasError = true;
            }
            yield break;
        }

        public void Remove(string rel_pathname)
        {
            rel_pathname_map.Remove(rel_pathname);
        }

        /// <summary>
        /// The files whose relative path holds the given text.
        /// </summary>
        public List<FileInfo> FindFiles(string part)
        {
            List<FileInfo> files = new List<FileInfo>();
            foreach (FileInfo fi in rel_pathname_map.Values)
            {
                if (fi.rel_pathname.Contains(part))
                    files.Add(fi);
            }
            return files;
        }
    }
}
