// Stand-in for UnityEngine.WWW. A file:// URL reads the file; an http(s) URL reads
// <web root>/<URL path> where the environment variable UNITY_WEB_ROOT names a local folder as the
// web root, and fails as an unreachable host where it names none. The query is ignored. The
// request is done when it is made.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public const string WebRootVariable = "UNITY_WEB_ROOT";

        public readonly string url;
        public readonly bool isDone = true;
        public readonly string error;
        public readonly byte[] bytes;
        AssetBundle _bundle;

        public WWW(string url)
        {
            this.url = url;
            string path = url.Split('?')[0];
            if (path.StartsWith("file://"))
            {
                path = path.Substring("file://".Length);
            }
            else
            {
                string root = Environment.GetEnvironmentVariable(WebRootVariable);
                if (string.IsNullOrEmpty(root))
                {
                    error = "Cannot resolve destination host";
                    return;
                }
                path = root + Uri.UnescapeDataString(new Uri(path).AbsolutePath);
            }
            if (File.Exists(path))
                bytes = File.ReadAllBytes(path);
            else
                error = "404 Not Found";
        }

        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        public AssetBundle assetBundle
        {
            get { return _bundle ?? (_bundle = AssetBundle.LoadFromMemory(bytes)); }
        }

        public void Dispose()
        {
        }
    }
}
