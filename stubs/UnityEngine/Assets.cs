// Stand-in for UnityEngine's assets and camera (Texture, Texture2D, RenderTexture, Sprite, Shader,
// Material, Camera, AssetBundle). An asset bundle here is a text of the stand-in's own, one asset a
// line: "Texture2D <name> <w> <h>", "Sprite <name> <x> <y> <w> <h>" (cut from the texture above
// it), "GameObject <name>" or "Shader <name>"; the first is the main asset.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public class Shader : Object
    {
        // The shaders loaded so far, which Find looks through.
        static Dictionary<string, Shader> _loaded = new Dictionary<string, Shader>();

        internal Shader(string name)
        {
            this.name = name;
            _loaded[name] = this;
        }

        public static Shader Find(string name)
        {
            Shader s;
            _loaded.TryGetValue(name, out s);
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;

        public Material(Shader shader)
        {
            if (shader == null)
                throw new ArgumentNullException("shader");
            this.shader = shader;
        }
    }

    public enum CameraClearFlags { Skybox, SolidColor, Depth, Nothing }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public int cullingMask;
        public CameraClearFlags clearFlags;
        public bool orthographic;
        public float orthographicSize, nearClipPlane, farClipPlane;
        public RenderTexture targetTexture;
    }

    public class AssetBundle : Object
    {
        List<Object> _assets = new List<Object>();

        public Object mainAsset { get { return _assets.Count > 0 ? _assets[0] : null; } }

        // Null for data that is not a bundle, as the engine answers.
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            AssetBundle bundle = new AssetBundle();
            Texture2D texture = null;
            foreach (string line in Encoding.UTF8.GetString(binary).Split('\n'))
            {
                string[] p = line.Trim().Split(' ');
                if (p[0] == "Texture2D")
                    bundle._assets.Add(texture = new Texture2D(int.Parse(p[2]), int.Parse(p[3])) { name = p[1] });
                else if (p[0] == "Sprite")
                    bundle._assets.Add(new Sprite { name = p[1], texture = texture, rect = new Rect(int.Parse(p[2]), int.Parse(p[3]), int.Parse(p[4]), int.Parse(p[5])), pivot = new Vector2(0.5f, 0.5f) });
                else if (p[0] == "GameObject")
                    bundle._assets.Add(new GameObject(p[1], false));
                else if (p[0] == "Shader")
                    bundle._assets.Add(new Shader(p[1]));
                else if (p[0].Length > 0)
                    return null;
            }
            return bundle;
        }

        public Object LoadAsset(string name)
        {
            return _assets.Find(a => a.name == name);
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return _assets.OfType<T>().ToArray();
        }

        // Releases the bundle; the assets loaded from it stay (the game passes false).
        public void Unload(bool unloadAllLoadedObjects)
        {
            Destroy(this);
        }
    }
}
