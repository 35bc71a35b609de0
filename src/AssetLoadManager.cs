using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Keeps every loaded asset bundle by its name (the font bundle too) and loads bundles with the
/// bundles they depend on: from the runtime package (DownloadingURL), a sub-app's "res/<appid>/..."
/// bundles from the runtime resource folder, and bundles that DWNResourceManager knows as
/// downloaded from the server by MD5 (kept in the runtime resource folder).
/// Registered by InitEnvironmentTask as the manager "AssetLoadManager".
/// </summary>
public class AssetLoadManager : MonoBehaviour
{
    // Unity lowercases bundle names, so names are compared without case.
    private Dictionary<string, AssetBundleInfo> bundles = new Dictionary<string, AssetBundleInfo>(StringComparer.OrdinalIgnoreCase);

    // Bundles being loaded now; a second request for one waits for the first.
    private HashSet<string> loading = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    // Names of runtime resources (a sub-app's "res/<appid>/..."), kept in AppPlatform.GetRuntimeResPath().
    private const string RuntimeResPrefix = "res/";

    /// <summary>
    /// The folder the package's bundles and the manifest bundle are loaded from.
    /// </summary>
    public string DownloadingURL { get; set; }

    public string ResServerURL { get; set; }

    /// <summary>
    /// Loads the manifest bundle DownloadingURL + manifestName and makes its AssetBundleManifest the
    /// main manifest of AssetManifestManager. The callback runs even when that fails (the error is
    /// logged): the launch task ends in it, and bundles then load without their dependencies.
    /// </summary>
    public void LoadManifest(string manifestName, Action callback)
    {
        StartCoroutine(LoadManifestAsync(manifestName, callback));
    }

    private IEnumerator LoadManifestAsync(string manifestName, Action callback)
    {
        string path = DownloadingURL + manifestName;
        AssetBundleManifest manifest = null;
        if (BundleFileExists(path))
        {
            IResourceLoader loader = new LocalResourceLoader(path);
            while (!loader.IsDone())
            {
                yield return null;
            }
            AssetBundle bundle = loader.GetAssetBundle();
            loader.Dispose();
            if (bundle != null)
            {
                manifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            }
        }

        if (manifest != null)
        {
            AssetManifestManager.Instance.AddManifest(manifest);
        }
        else
        {
            Debug.LogError("AssetLoadManager: no AssetBundleManifest in " + path);
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Keeps the font bundle under this name, loaded for good.
    /// </summary>
    public void SetFontAssetBundle(string name, AssetBundle bundle)
    {
        if (bundle == null)
        {
            Debug.LogError("AssetLoadManager: font bundle " + name + " is not loaded");
            return;
        }
        AssetBundleInfo info = new AssetBundleInfo(bundle);
        info.m_ReferencedCount = 1;
        bundles[name] = info;
    }

    /// <summary>
    /// The loaded bundle of this name, with or without the bundle extension (Global.BundleExtName);
    /// null with error set when it is not loaded.
    /// </summary>
    public AssetBundleInfo GetDownloadedAssetBundle(string abName, out string error)
    {
        AssetBundleInfo info = FindBundle(abName);
        error = info == null ? "AssetLoadManager: asset bundle not loaded: " + abName : null;
        return info;
    }

    /// <summary>
    /// Loads the bundle and its dependencies when needed, then the asset; calls back with the asset,
    /// or null when the bundle or the asset cannot be loaded.
    /// </summary>
    public void LoadAsset(string abName, string assetName, Action<Object> callback, Action<float> progress)
    {
        StartCoroutine(LoadAssetAsync(abName, assetName, callback, progress));
    }

    private IEnumerator LoadAssetAsync(string abName, string assetName, Action<Object> callback, Action<float> progress)
    {
        bool ok = false;
        yield return LoadWithDependencies(abName, ResourceManager.GetDownloadKey(abName, abName), false, progress, (res) => ok = res);

        Object asset = null;
        AssetBundleInfo info = FindBundle(abName);
        if (ok && info != null)
        {
            asset = info.m_AssetBundle.LoadAsset(assetName);
        }
        if (asset == null)
        {
            Debug.LogError("AssetLoadManager: cannot load " + assetName + " from " + abName);
        }

        if (progress != null)
        {
            progress(1f);
        }
        if (callback != null)
        {
            callback(asset);
        }
    }

    /// <summary>
    /// Unloads the bundle at once (assets already loaded from it stay) and forgets it.
    /// </summary>
    public void UnloadAssetBundle(string abName)
    {
        string key = FindKey(abName);
        if (key == null)
        {
            return;
        }
        AssetBundleInfo info = bundles[key];
        bundles.Remove(key);
        if (info.m_AssetBundle != null)
        {
            info.m_AssetBundle.Unload(false);
        }
    }

    internal AssetBundleInfo FindBundle(string abName)
    {
        string key = FindKey(abName);
        return key == null ? null : bundles[key];
    }

    // The name a loaded bundle is kept under: the name itself, or the name with the bundle extension
    // added or taken off.
    private string FindKey(string abName)
    {
        if (string.IsNullOrEmpty(abName))
        {
            return null;
        }
        if (bundles.ContainsKey(abName))
        {
            return abName;
        }
        string ext = "." + Global.BundleExtName;
        string other = abName.EndsWith(ext, StringComparison.OrdinalIgnoreCase) ? abName.Substring(0, abName.Length - ext.Length) : abName + ext;
        return bundles.ContainsKey(other) ? other : null;
    }

    /// <summary>
    /// All the bundles abName depends on, from the manifest that AssetManifestManager picks for it;
    /// none when there is no main manifest or the manifest does not list abName.
    /// </summary>
    internal string[] GetDependencies(string abName)
    {
        AssetManifestManager manifests = AssetManifestManager.Instance;
        if (!manifests.HasManifest() || !manifests.ExistAssetBundle(abName))
        {
            return new string[0];
        }
        return manifests.GetDependencies(abName);
    }

    /// <summary>
    /// Loads the bundles abName depends on, then abName; done(true) when all of them are loaded.
    /// dwnKey is abName's name in DWNResourceManager, or null when it comes from the package;
    /// fetched as in LoadBundle.
    /// </summary>
    internal IEnumerator LoadWithDependencies(string abName, string dwnKey, bool fetched, Action<float> progress, Action<bool> done)
    {
        string[] deps = GetDependencies(abName);
        bool allLoaded = true;
        for (int i = 0; i < deps.Length; i++)
        {
            bool ok = false;
            yield return LoadBundle(deps[i], ResourceManager.GetDownloadKey(deps[i], deps[i]), fetched, (res) => ok = res);
            allLoaded = allLoaded && ok;
            if (progress != null)
            {
                progress((i + 1f) / (deps.Length + 1f));
            }
        }

        bool mainLoaded = false;
        yield return LoadBundle(abName, dwnKey, fetched, (res) => mainLoaded = res);
        done(allLoaded && mainLoaded);
    }

    /// <summary>
    /// Loads one bundle unless it is loaded. A downloaded one (dwnKey set) goes through
    /// DWNResourceLoader, or, when fetched is true (a batch has already downloaded it), is read from
    /// its file; either way its file must have the expected MD5. Others come from the package through
    /// LocalResourceLoader.
    /// </summary>
    internal IEnumerator LoadBundle(string abName, string dwnKey, bool fetched, Action<bool> done)
    {
        while (loading.Contains(abName))
        {
            yield return null;
        }
        if (FindBundle(abName) != null)
        {
            done(true);
            yield break;
        }

        loading.Add(abName);
        AssetBundle bundle = null;
        if (dwnKey != null && !fetched)
        {
            string path = DownloadedPath(dwnKey);
            string md5 = DWNResourceManager.Instance.GetResMD5(dwnKey);
            IResourceLoader loader = new DWNResourceLoader(path, md5);
            while (!loader.IsDone())
            {
                yield return null;
            }
            string error = loader.GetErrorMsg();
            if (string.IsNullOrEmpty(error))
            {
                bundle = loader.GetAssetBundle();
            }
            else
            {
                Debug.LogError("AssetLoadManager: cannot get " + abName + " (md5 " + md5 + "): " + error);
            }
            loader.Dispose();
        }
        else
        {
            string path = dwnKey != null ? DownloadedPath(dwnKey) : LocalPath(abName);
            bool usable = dwnKey != null ? HasMD5(path, DWNResourceManager.Instance.GetResMD5(dwnKey)) : BundleFileExists(path);
            if (usable)
            {
                IResourceLoader loader = new LocalResourceLoader(path);
                while (!loader.IsDone())
                {
                    yield return null;
                }
                bundle = loader.GetAssetBundle();
                loader.Dispose();
            }
            if (bundle == null)
            {
                Debug.LogError("AssetLoadManager: cannot load asset bundle " + abName + " from " + path);
            }
        }

        if (bundle != null)
        {
            bundles[abName] = new AssetBundleInfo(bundle);
        }
        loading.Remove(abName);
        done(bundle != null);
    }

    /// <summary>
    /// Loads one bundle at once, from a package file or from a downloaded file with the expected MD5
    /// (a download is never started here); true when it is loaded.
    /// </summary>
    internal bool LoadBundleNow(string abName, string dwnKey)
    {
        if (FindBundle(abName) != null)
        {
            return true;
        }

        string path = dwnKey != null ? DownloadedPath(dwnKey) : LocalPath(abName);
        bool usable = dwnKey != null ? HasMD5(path, DWNResourceManager.Instance.GetResMD5(dwnKey)) : BundleFileExists(path);
        AssetBundle bundle = usable ? AssetBundle.LoadFromFile(path) : null;
        if (bundle == null)
        {
            Debug.LogError("AssetLoadManager: cannot load asset bundle " + abName + " from " + path);
            return false;
        }
        bundles[abName] = new AssetBundleInfo(bundle);
        return true;
    }

    /// <summary>
    /// Where a bundle that is not downloaded is read: a runtime resource name ("res/12/Build", as
    /// LocalFileManager names a sub-app's files) under the runtime resource folder, others in the
    /// package.
    /// </summary>
    internal string LocalPath(string abName)
    {
        if (abName.StartsWith(RuntimeResPrefix))
        {
            return AppPlatform.GetRuntimeResPath() + abName.Substring(RuntimeResPrefix.Length);
        }
        return DownloadingURL + abName;
    }

    /// <summary>
    /// The name, relative to the runtime resource folder, a downloaded bundle is kept under (the
    /// name MultiResourceLoader.PushResInfo takes): its name without the "res/" of runtime resource
    /// names.
    /// </summary>
    internal static string DownloadedName(string dwnKey)
    {
        return dwnKey.StartsWith(RuntimeResPrefix) ? dwnKey.Substring(RuntimeResPrefix.Length) : dwnKey;
    }

    internal static string DownloadedPath(string dwnKey)
    {
        return AppPlatform.GetRuntimeResPath() + DownloadedName(dwnKey);
    }

    private static bool HasMD5(string path, string md5)
    {
        return !string.IsNullOrEmpty(md5) && File.Exists(path) && string.Equals(Util.MD5File(path), md5, StringComparison.OrdinalIgnoreCase);
    }

    // A bundle is a file, or a folder in the engine stand-in.
    private static bool BundleFileExists(string path)
    {
        return File.Exists(path) || Directory.Exists(path);
    }
}
