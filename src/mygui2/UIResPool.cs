/*
 * Keeps UI resources by item base name: textures keep the whole item, while atlases are turned
 * into a sprite lookup built from the item's opened bundle. A later item with the same base name
 * replaces the earlier one. AddAtlas reads item.Bundle, so that bundle must already be open, and
 * AssetBundleManager.Update opens the queued items.
 */
using System.Collections.Generic;
using resource;
using UnityEngine;

namespace mygui2
{
    /// <summary>
    /// The textures and atlases the UI uses, by the base name of their bundle.
    /// </summary>
    public static class UIResPool
    {
        static Dictionary<string, DownloadItem> _textures = new Dictionary<string, DownloadItem>();
        static Dictionary<string, AtlasInfo> _atlases = new Dictionary<string, AtlasInfo>();

        public static void AddTexture(DownloadItem item)
        {
            _textures[item.BaseName] = item;
        }

        public static void AddAtlas(DownloadItem item)
        {
            _atlases[item.BaseName] = new AtlasInfo(item.Bundle.LoadAllAssets<Sprite>());
        }

        public static AtlasInfo GetAtlasInfo(string name)
        {
            AtlasInfo info;
            // An unknown atlas name gives null.
            _atlases.TryGetValue(name, out info);
            return info;
        }

        public class AtlasInfo
        {
            Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

            public AtlasInfo(Sprite[] sprites)
            {
                // Sprites that share a name collapse to the last one.
                foreach (Sprite sprite in sprites)
                    _sprites[sprite.name] = sprite;
            }

            /// <summary>
            /// The sprite of that name, or null.
            /// </summary>
            public Sprite GetSprite(string name)
            {
                Sprite sprite;
                _sprites.TryGetValue(name, out sprite);
                return sprite;
            }
        }
    }
}
