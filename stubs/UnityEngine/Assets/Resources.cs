// Stand-in for Unity's UnityEngine.Resources (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets from a Resources folder on disk: Load("UI/Foo") reads RootFolder/UI/Foo.&lt;ext&gt;,
    /// typed by its extension as in bundles (a .prefab gives a GameObject asset). Loaded assets are
    /// cached, so the same path gives the same object.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>The folder read by Load; the host may point it elsewhere.</summary>
        public static string RootFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        private static Object Load(string path, Type type)
        {
            string file = FindFile(path, type);
            return file == null ? null : LoadFile(file, type);
        }

        /// <summary>Every live object of the type: scene objects, inactive ones and assets.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Object.AllLiveObjects().OfType<T>().ToArray();
        }

        // RootFolder/path.<ext>, the file name matched case-insensitively; a file that can be loaded
        // as the type asked wins over others of the same name.
        private static string FindFile(string path, Type type)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string full = Path.Combine(RootFolder, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            List<string> found = Directory.GetFiles(dir)
                .Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal)
                .ToList();
            return found.FirstOrDefault(f => AssetReader.CanLoadAs(f, type)) ?? found.FirstOrDefault();
        }

        private static Object LoadFile(string file, Type type)
        {
            string key = Path.GetFullPath(file) + "|" + AssetReader.CacheKind(file, type);
            lock (cache)
            {
                Object asset;
                if (!cache.TryGetValue(key, out asset) || asset == null)
                {
                    asset = AssetReader.Read(file, File.ReadAllBytes(file), type);
                    if (asset == null)
                    {
                        return null;
                    }
                    cache[key] = asset;
                }
                return AssetReader.Fit(asset, type);
            }
        }
    }
}
