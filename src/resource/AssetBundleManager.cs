using System.Collections.Generic;
using UnityEngine;

namespace resource
{
    /// <summary>
    /// Opens the asset bundles of fetched items on the main thread, in its Update, and keeps the
    /// bundles open until Clear hands them to AssetDestroyer.
    /// </summary>
    public static class AssetBundleManager
    {
        static List<DownloadItem> _to_open = new List<DownloadItem>();
        static List<AssetBundle> _bundles = new List<AssetBundle>();

        internal static void Open(DownloadItem item)
        {
            _to_open.Add(item);
        }

        internal static AssetBundle OpenNow(DownloadItem item)
        {
            AssetBundle bundle = AssetBundle.LoadFromMemory(item.Bytes);
            if (bundle != null)
                _bundles.Add(bundle);
            return bundle;
        }

        public static void Update()
        {
            DownloadItem[] items = _to_open.ToArray();
            _to_open.Clear();
            foreach (DownloadItem item in items)
                item.SetBundle(OpenNow(item));
        }

        public static void Clear()
        {
            foreach (AssetBundle bundle in _bundles)
                AssetDestroyer.Add(bundle);
            _bundles.Clear();
            _to_open.Clear();
        }
    }
}
