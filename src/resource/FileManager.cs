using System.IO;

namespace resource
{
    /// <summary>
    /// Files that ship with the app, read by their file:// URL, and the filelist of the shared assets.
    /// </summary>
    public static class FileManager
    {
        static FileList _filelist;

        public static bool IsFileExist(string url, string fname)
        {
            return File.Exists(GetLocalPath(url));
        }

        public static byte[] ReadAllBytes(string url, string fname)
        {
            return File.ReadAllBytes(GetLocalPath(url));
        }

        static string GetLocalPath(string url)
        {
            string path = url.Split('?')[0];
            return path.StartsWith("file://") ? path.Substring("file://".Length) : path;
        }

        public static void SetFilelist(FileList filelist)
        {
            _filelist = filelist;
        }

        public static FileList GetFileList()
        {
            return _filelist;
        }
    }
}
