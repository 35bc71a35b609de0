// Stand-in for Unity's UnityEngine.AssetBundleManifest (engine not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Plain text, one line per bundle: "bundleName: dep1, dep2" (no colon = no dependencies);
    /// lines beginning with # are comments.
    /// </summary>
    public class AssetBundleManifest : Object
    {
        private readonly List<string> bundles = new List<string>();
        private readonly Dictionary<string, string[]> direct = new Dictionary<string, string[]>(StringComparer.Ordinal);

        internal static AssetBundleManifest Parse(string text)
        {
            AssetBundleManifest manifest = new AssetBundleManifest();
            foreach (KeyValuePair<string, string[]> line in AssetReader.ListLines(text))
            {
                if (!manifest.direct.ContainsKey(line.Key))
                {
                    manifest.bundles.Add(line.Key);
                }
                manifest.direct[line.Key] = line.Value;
            }
            return manifest;
        }

        public string[] GetAllAssetBundles()
        {
            return bundles.ToArray();
        }

        private string[] GetDirectDependencies(string assetBundleName)
        {
            string[] deps;
            return direct.TryGetValue(assetBundleName, out deps) ? (string[])deps.Clone() : new string[0];
        }

        /// <summary>Every bundle the named one needs, directly or through others, each once.</summary>
        public string[] GetAllDependencies(string assetBundleName)
        {
            List<string> result = new List<string>();
            Stack<string> todo = new Stack<string>(GetDirectDependencies(assetBundleName).Reverse());
            while (todo.Count > 0)
            {
                string dep = todo.Pop();
                if (dep == assetBundleName || result.Contains(dep))
                {
                    continue;
                }
                result.Add(dep);
                foreach (string next in GetDirectDependencies(dep).Reverse())
                {
                    todo.Push(next);
                }
            }
            return result.ToArray();
        }
    }
}
