/*
 * Keeps one fetched file's bytes and, for a path ending in .ab, the asset bundle opened from them,
 * and reports completion through a single stored callback. The fetcher finishes an item with
 * SetBytes or SetError. SetBytes completes a plain file at once. For a bundle it either opens it
 * now and completes through SetBundle, or hands the item to AssetBundleManager.Open, and the item
 * stays not done until SetBundle is called.
 */
using System.IO;
using UnityEngine;

namespace resource
{
    public delegate void ItemLoadedCallback(DownloadItem item);
    public delegate void ParseAssetHandler(DownloadItem item);

    /// <summary>
    /// A file being fetched. An asset bundle is done once the engine has opened it
    /// (AssetBundleManager); the callback runs when it is done without error, at once if it
    /// already is.
    /// </summary>
    public class DownloadItem
    {
        ItemLoadedCallback _callback;

        public DownloadItem(string rel_pathname)
        {
            RelPathname = rel_pathname;
        }

        public string RelPathname { get; private set; }

        public string BaseName { get { return Path.GetFileNameWithoutExtension(RelPathname); } }

        /// <summary>
        /// The suffix test is case-sensitive, so "ui/main.ab" is opened as a bundle but
        /// "ui/main.AB" is kept as plain bytes.
        /// </summary>
        public bool IsAssetBundle { get { return RelPathname.EndsWith(".ab"); } }

        public byte[] Bytes { get; private set; }

        public AssetBundle Bundle { get; private set; }

        /// <summary>
        /// Null for plain files and while no bundle is set.
        /// </summary>
        public UnityEngine.Object MainObj { get { return Bundle != null ? Bundle.mainAsset : null; } }

        public bool IsDone { get; private set; }

        public string Error { get; private set; }

        public void SetCallback(ItemLoadedCallback callback)
        {
            _callback = callback;
            // A callback set before completion is called later from Done, and setting a new one
            // replaces the old.
            if (IsDone && Error == null)
                callback(this);
        }

        internal void SetBytes(byte[] bytes, bool open_now)
        {
            Bytes = bytes;
            if (!IsAssetBundle)
                Done();
            else if (open_now)
                SetBundle(AssetBundleManager.OpenNow(this));
            else
                AssetBundleManager.Open(this);
        }

        internal void SetBundle(AssetBundle bundle)
        {
            Bundle = bundle;
            // A null bundle still counts as done without error, leaving MainObj null.
            Done();
        }

        internal void SetError(string error)
        {
            Log.LogError("DownloadItem, rel_pathname:{0}, error:{1}", RelPathname, error);
            Error = error;
            // The callback is not called, so a caller learns of a failure only from IsDone and
            // Error.
            IsDone = true;
        }

        void Done()
        {
            IsDone = true;
            if (_callback != null)
                _callback(this);
        }
    }
}
