using System.Collections.Generic;
using System.IO;

namespace resource
{
    /// <summary>
    /// The cache folder under the persistent path: the files kept at their version, recorded in
    /// the folder's cache.txt, and the files that ship in the app.
    /// </summary>
    public static class CacheManager
    {
        static string _path;
        static LocalIniFile _versions;
        static Dictionary<string, FileInfo> _app_files = new Dictionary<string, FileInfo>();
        static Dictionary<string, FileInfo> _files = new Dictionary<string, FileInfo>();

        public static void InitCache()
        {
            _path = Path.Combine(App.GetPersistentPath(), "cache");
            Directory.CreateDirectory(_path);
            _versions = new LocalIniFile();
            _versions.Load(Path.Combine(_path, "cache.txt"));
            _app_files = new Dictionary<string, FileInfo>();
        }

        public static void SetExtraFilelist(Dictionary<string, FileInfo> files)
        {
            _app_files = files;
        }

        public static string GetAssetPath()
        {
            return _path;
        }

        public static void BuildCacheList(Dictionary<string, FileInfo> files)
        {
            _files = files;
        }

        /// <summary>
        /// The files of the list that are neither kept at their version nor in the app.
        /// </summary>
        public static List<FileInfo> GetLostedFiles(uint res_ver)
        {
            List<FileInfo> lost = new List<FileInfo>();
            foreach (FileInfo fi in _files.Values)
            {
                if (!IsCached(fi) && GetAppFile(fi) == null)
                    lost.Add(fi);
            }
            Log.LogInfo("GetLostedFiles, res_ver:{0}, files:{1}, lost:{2}", res_ver, _files.Count, lost.Count);
            return lost;
        }

        public static bool IsCached(FileInfo fi)
        {
            return _versions.Get(fi.rel_pathname) == fi.ver && File.Exists(GetCachePathname(fi.rel_pathname));
        }

        /// <summary>
        /// The app's own copy of the file at the same version, or null.
        /// </summary>
        public static FileInfo GetAppFile(FileInfo fi)
        {
            FileInfo app_fi;
            if (_app_files.TryGetValue(fi.rel_pathname, out app_fi) && app_fi.ver == fi.ver)
                return app_fi;
            return null;
        }

        public static string GetCachePathname(string rel_pathname)
        {
            return Path.Combine(_path, rel_pathname);
        }

        public static void SaveFile(FileInfo fi, byte[] bytes)
        {
            string pathname = GetCachePathname(fi.rel_pathname);
            Directory.CreateDirectory(Path.GetDirectoryName(pathname));
            File.WriteAllBytes(pathname, bytes);
            _versions.Set(fi.rel_pathname, fi.ver);
        }
    }
}
