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
            foreach (string raw in (text ?? string.Empty).Replace("\r", string.Empty).Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int colon = line.IndexOf(':');
                string bundle = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                string[] deps = colon < 0
                    ? new string[0]
                    : line.Substring(colon + 1).Split(',').Select(d => d.Trim()).Where(d => d.Length > 0).ToArray();
                if (!manifest.direct.ContainsKey(bundle))
                {
                    manifest.bundles.Add(bundle);
                }
                manifest.direct[bundle] = deps;
            }
            return manifest;
        }

        public string[] GetAllAssetBundles()
        {
            return bundles.ToArray();
        }

        public string[] GetDirectDependencies(string assetBundleName)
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
