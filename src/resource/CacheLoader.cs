/*
 * Downloads the listed files in order, waiting frames until each request finishes, and stores each
 * one through CacheManager.SaveFile, which also records its version. Init must run before
 * Load2Cache and sets the byte total from the file sizes. The loaded count grows by a file's size
 * only after that file is saved. IsDone turns true both on success and after an error, so callers
 * check HasError too.
 */
using System.Collections;
using System.Collections.Generic;

namespace resource
{
    /// <summary>
    /// Fetches files from the server into the cache, one after another; its progress is in bytes.
    /// The first error stops it.
    /// </summary>
    public class CacheLoader : IProgress
    {
        List<FileInfo> _files;
        long _loaded;
        long _total;

        public bool IsDone { get; private set; }
        public bool HasError { get; private set; }
        public string LastError { get; private set; }

        public void Init(List<FileInfo> files)
        {
            _files = files;
            _loaded = _total = 0;
            foreach (FileInfo fi in files)
                _total += fi.size;
        }

        public float GetLoaded()
        {
            return _loaded;
        }

        public float GetTotal()
        {
            return _total;
        }

        public IEnumerator Load2Cache()
        {
            foreach (FileInfo fi in _files)
            {
                WWWLoader loader = new WWWLoader(fi.GetDownloadUrl());
                while (!loader.IsDone)
                    yield return null;

                if (loader.HasError)
                {
                    LastError = "Can not load " + fi.rel_pathname + ": " + loader.DetailError;
                    Log.LogError(LastError);
                    HasError = true;
                    loader.Dispose();
                    break;
                }
                CacheManager.SaveFile(fi, loader.Bytes);
                loader.Dispose();
                _loaded += fi.size;
                // This extra yield lets a frame pass between files, even when a request finished
                // at once.
                yield return null;
            }
            IsDone = true;
        }
    }
}
