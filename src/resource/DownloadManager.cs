using System.Collections;
using System.Collections.Generic;

namespace resource
{
    /// <summary>
    /// Fetches a file of the shared filelist: from the cache, else the app's own copy, else the
    /// server, which is then kept in the cache. A file that is not loaded async is read at once,
    /// and so must be in the cache or the app.
    /// </summary>
    public static class DownloadManager
    {
        static List<DownloadItem> _loading = new List<DownloadItem>();

        public static void Init()
        {
            _loading.Clear();
        }

        public static DownloadItem GetDownload(string rel_pathname, bool async = true)
        {
            DownloadItem item = new DownloadItem(rel_pathname);
            FileInfo fi;
            if (!FileManager.GetFileList().rel_pathname_map.TryGetValue(rel_pathname, out fi))
            {
                item.SetError("not in the filelist");
                return item;
            }

            FileInfo save_fi = null;
            string url;
            FileInfo app_fi = CacheManager.GetAppFile(fi);
            if (CacheManager.IsCached(fi))
            {
                url = "file://" + CacheManager.GetCachePathname(rel_pathname);
            }
            else if (app_fi != null)
            {
                url = app_fi.GetDownloadUrl();
            }
            else
            {
                url = fi.GetDownloadUrl();
                save_fi = fi;
            }

            if (!async)
            {
                item.SetBytes(FileManager.ReadAllBytes(url, rel_pathname), true);
                return item;
            }
            _loading.Add(item);
            Task.Run(Load(item, url, save_fi));
            return item;
        }

        static IEnumerator Load(DownloadItem item, string url, FileInfo save_fi)
        {
            WWWLoader loader = new WWWLoader(url);
            while (!loader.IsDone)
                yield return null;

            // cancelled
            if (item.IsDone)
            {
                loader.Dispose();
                yield break;
            }
            _loading.Remove(item);
            if (loader.HasError)
            {
                item.SetError(loader.DetailError);
                loader.Dispose();
                yield break;
            }
            if (save_fi != null)
                CacheManager.SaveFile(save_fi, loader.Bytes);
            item.SetBytes(loader.Bytes, false);
            loader.Dispose();
        }

        public static void CancelAll()
        {
            foreach (DownloadItem item in _loading)
                item.SetError("cancelled");
            _loading.Clear();
        }
    }
}
