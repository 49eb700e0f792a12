/*
 * Caches one bundle per name. The first GetBundle call makes a T and starts its load, later calls
 * return the cached bundle and ignore async, and Init empties the cache.
 */
using System.Collections.Generic;

namespace resource
{
    /// <summary>
    /// One bundle per name, made and loaded when first asked for.
    /// </summary>
    public static class BundleManager
    {
        static Dictionary<string, SingleBundle> _bundles = new Dictionary<string, SingleBundle>();

        public static void Init()
        {
            _bundles.Clear();
        }

        public static T GetBundle<T>(string name, bool async = true) where T : SingleBundle, new()
        {
            SingleBundle bundle;
            if (!_bundles.TryGetValue(name, out bundle))
            {
                bundle = new T();
                bundle.Load(name, async);
                _bundles[name] = bundle;
            }
            // A name first asked for with another type makes this cast throw.
            return (T)bundle;
        }
    }
}
