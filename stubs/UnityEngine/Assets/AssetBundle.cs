// Stand-in for Unity's UnityEngine.AssetBundle and AssetBundleCreateRequest (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A bundle is a zip archive (from a file or from memory) or a folder. Its asset names are the
    /// entry paths, lower-cased; an asset's type comes from its extension (see AssetReader).
    /// </summary>
    public class AssetBundle : Object
    {
        // Bundles loaded from a file and not unloaded yet, by full path (Unity refuses a second load).
        private static readonly List<AssetBundle> loadedBundles = new List<AssetBundle>();

        private readonly string sourcePath;                 // full path of the file or folder, null from memory
        private readonly Dictionary<string, byte[]> zipEntries;   // entry path -> bytes (zip bundles)
        private readonly string folder;                     // folder bundles
        private readonly List<string> entryPaths = new List<string>();   // original entry paths, '/' separated
        private readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private bool unloaded;

        private AssetBundle(string name, string sourcePath, Dictionary<string, byte[]> zipEntries, string folder)
        {
            this.name = name;
            this.sourcePath = sourcePath;
            this.zipEntries = zipEntries;
            this.folder = folder;
            if (zipEntries != null)
            {
                entryPaths.AddRange(zipEntries.Keys);
            }
            else
            {
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    entryPaths.Add(Path.GetRelativePath(folder, file).Replace('\\', '/'));
                }
            }
            entryPaths.Sort(StringComparer.Ordinal);
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            string full = Path.GetFullPath(path);
            lock (loadedBundles)
            {
                // A destroyed bundle (Engine.Reset, Destroy) no longer counts as loaded.
                loadedBundles.RemoveAll(b => b == null);
                if (loadedBundles.Any(b => b.sourcePath == full))
                {
                    Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                    return null;
                }
            }
            AssetBundle bundle = null;
            try
            {
                if (Directory.Exists(full))
                {
                    bundle = new AssetBundle(Path.GetFileName(full.TrimEnd('/', '\\')), full, null, full);
                }
                else if (File.Exists(full))
                {
                    Dictionary<string, byte[]> entries = ReadZip(File.ReadAllBytes(full));
                    if (entries != null)
                    {
                        bundle = new AssetBundle(Path.GetFileName(full), full, entries, null);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Unable to read AssetBundle '" + path + "': " + e.Message);
                return null;
            }
            if (bundle == null)
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            lock (loadedBundles)
            {
                loadedBundles.Add(bundle);
            }
            return bundle;
        }

        /// <summary>Loads at once; the request is done when it is returned.</summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest(LoadFromFile(path));
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            Dictionary<string, byte[]> entries = null;
            try
            {
                entries = binary == null ? null : ReadZip(binary);
            }
            catch (Exception e)
            {
                Debug.LogError("Unable to read AssetBundle from memory: " + e.Message);
                return null;
            }
            if (entries == null)
            {
                Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
                return null;
            }
            return new AssetBundle(string.Empty, null, entries, null);
        }

        // Reads every file entry of a zip archive; null when the bytes are not a zip.
        private static Dictionary<string, byte[]> ReadZip(byte[] data)
        {
            if (data.Length < 4 || data[0] != (byte)'P' || data[1] != (byte)'K')
            {
                return null;
            }
            Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.Ordinal);
            using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
                    {
                        continue;
                    }
                    using (Stream s = entry.Open())
                    using (MemoryStream ms = new MemoryStream())
                    {
                        s.CopyTo(ms);
                        entries[entry.FullName.Replace('\\', '/')] = ms.ToArray();
                    }
                }
            }
            return entries;
        }

        public string[] GetAllAssetNames()
        {
            return entryPaths.Select(p => p.ToLowerInvariant()).ToArray();
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        private Object LoadAsset(string name, Type type)
        {
            if (unloaded)
            {
                Debug.LogError("AssetBundle '" + this.name + "' was unloaded: can't load '" + name + "'.");
                return null;
            }
            string entry = FindEntry(name, type);
            return entry == null ? null : LoadEntry(entry, type);
        }

        public Object[] LoadAllAssets()
        {
            return LoadAllAssets(typeof(Object));
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return LoadAllAssets(typeof(T)).Cast<T>().ToArray();
        }

        private Object[] LoadAllAssets(Type type)
        {
            List<Object> result = new List<Object>();
            if (unloaded)
            {
                return result.ToArray();
            }
            foreach (string entry in entryPaths)
            {
                if (AssetReader.CanLoadAs(entry, type))
                {
                    Object asset = LoadEntry(entry, type);
                    if (asset != null)
                    {
                        result.Add(asset);
                    }
                }
            }
            return result.ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in cache.Values)
                {
                    if (asset != null)
                    {
                        DestroyImmediate(asset);
                    }
                }
            }
            cache.Clear();
            unloaded = true;
            lock (loadedBundles)
            {
                loadedBundles.Remove(this);
            }
        }

        // The full entry path, or the file name with or without extension, case-insensitively.
        // Among several entries of the same name, one that can be loaded as the type asked wins.
        private string FindEntry(string name, Type type)
        {
            string key = name.Replace('\\', '/');
            List<string> found = entryPaths.Where(p => string.Equals(p, key, StringComparison.OrdinalIgnoreCase)).ToList();
            if (found.Count == 0)
            {
                found = entryPaths.Where(p => string.Equals(Path.GetFileName(p), key, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            if (found.Count == 0)
            {
                found = entryPaths.Where(p => string.Equals(Path.GetFileNameWithoutExtension(p), key, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            if (found.Count == 0 && string.Equals(key, "AssetBundleManifest", StringComparison.OrdinalIgnoreCase))
            {
                found = entryPaths.Where(AssetReader.IsManifest).ToList();
            }
            if (type != null)
            {
                string typed = found.FirstOrDefault(p => AssetReader.CanLoadAs(p, type));
                if (typed != null)
                {
                    return typed;
                }
            }
            return found.FirstOrDefault();
        }

        private Object LoadEntry(string entry, Type type)
        {
            string cacheKey = entry + "|" + AssetReader.CacheKind(entry, type);
            Object asset;
            if (cache.TryGetValue(cacheKey, out asset) && asset != null)
            {
                return AssetReader.Fit(asset, type);
            }
            byte[] bytes = zipEntries != null ? zipEntries[entry] : File.ReadAllBytes(Path.Combine(folder, entry));
            asset = AssetReader.Read(entry, bytes, type);
            if (asset == null)
            {
                return null;
            }
            cache[cacheKey] = asset;
            return AssetReader.Fit(asset, type);
        }
    }

    /// <summary>The request of LoadFromFileAsync; the bundle is loaded when the request is made.</summary>
    public class AssetBundleCreateRequest : AsyncOperation
    {
        private readonly AssetBundle bundle;

        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            this.bundle = bundle;
            IsDone = true;
            Progress = 1f;
        }

        public AssetBundle assetBundle
        {
            get { return bundle; }
        }
    }
}
