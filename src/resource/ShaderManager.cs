using System.Collections.Generic;
using UnityEngine;

namespace resource
{
    /// <summary>
    /// The shaders loaded from bundles by name; Find falls back to the engine's.
    /// </summary>
    public static class ShaderManager
    {
        static Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        public static void Init()
        {
            _shaders.Clear();
        }

        public static void Add(Shader shader)
        {
            _shaders[shader.name] = shader;
        }

        public static Shader Find(string name)
        {
            Shader shader;
            if (_shaders.TryGetValue(name, out shader))
                return shader;
            return Shader.Find(name);
        }
    }
}
