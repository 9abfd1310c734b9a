// Stand-in for Unity's Resources: loads files under <app folder>/Resources (.view prefabs, .bytes/.txt/.json text assets).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
        static readonly string[] sTextExtensions = { ".bytes", ".txt", ".json" };

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // Returns null when no file fits; the same asset object on every call (as Unity does).
        public static Object Load(string path, Type type)
        {
            string key = type.FullName + "|" + path;
            if (sCache.TryGetValue(key, out Object cached) && cached) return cached;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            Object asset = null;
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".view"))
                asset = ViewLoader.Load(file + ".view");
            if (asset == null && type.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in sTextExtensions)
                    if (File.Exists(file + ext)) { asset = new TextAsset(File.ReadAllBytes(file + ext)); break; }
            if (asset == null && typeof(Texture).IsAssignableFrom(type))
                asset = new Texture2D(); // art is not shipped: a named blank placeholder
            if (asset == null) return null;
            asset.name = Path.GetFileName(path);
            sCache[key] = asset;
            return asset;
        }
    }
}
