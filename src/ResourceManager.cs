using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// Loads resources by name. The resource config maps a resource to its asset bundle (a resource
/// not in it is a bundle name itself); a resource is loaded once its bundle and the bundles it
/// depends on are. Resources that DWNResourceManager knows as downloaded (by the resource's or the
/// bundle's name) come from the server by MD5 through DWNResourceLoader, one, or
/// MultiResourceLoader, a batch; the others come from the runtime package.
/// </summary>
public class ResourceManager
{
    /// <summary>
    /// The shipped resource config in the runtime package. Same format as a sub-app's
    /// res_config.txt: a JSON object whose keys are bundle names and whose values are arrays of the
    /// resource names in that bundle, e.g. {"arbrowser": ["ARBrowser/Atlas/arBrowser"]}.
    /// </summary>
    public const string LocalConfigFileName = "res_config.txt";

    private static ResourceManager _instance;

    // Resource name -> bundle name.
    private Dictionary<string, string> resConfig = new Dictionary<string, string>();

    // Resources kept loaded: UnloadUnUseReource never unloads them.
    private HashSet<string> regularRes = new HashSet<string>();

    // Loaded resources, each with the bundles it holds (its dependencies and its own bundle).
    private Dictionary<string, LoadedResource> loadedRes = new Dictionary<string, LoadedResource>();

    private class LoadedResource
    {
        public string[] bundles;

        // Whether the resource was in the config when it loaded.
        public bool configured;
    }

    private ResourceManager()
    {
    }

    public static ResourceManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ResourceManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Reads the shipped resource config (LocalConfigFileName in the runtime package).
    /// </summary>
    public void InitLocalConfig()
    {
        string fileName = AppPlatform.GetRuntimePackagePath() + LocalConfigFileName;
        if (!File.Exists(fileName))
        {
            Debug.LogError("ResourceManager: no resource config " + fileName);
            return;
        }

        JsonData config = JsonMapper.ToObject(File.ReadAllText(fileName));
        if (config == null || !config.IsObject)
        {
            Debug.LogError("ResourceManager: resource config is not a JSON object: " + fileName);
            return;
        }
        IDictionaryEnumerator entries = ((IDictionary)config).GetEnumerator();
        while (entries.MoveNext())
        {
            JsonData names = (JsonData)entries.Value;
            for (int i = 0; i < names.Count; i++)
            {
                AddResourceConfig(names[i].ToString(), entries.Key.ToString());
            }
        }
    }

    /// <summary>
    /// Maps a resource to its bundle; a later entry for the same resource replaces the earlier.
    /// </summary>
    public void AddResourceConfig(string res, string abName)
    {
        resConfig[res] = abName;
    }

    /// <summary>
    /// Drops the resource's entry; once loaded, it is unloaded by the next UnloadUnUseReource.
    /// </summary>
    public void RemoveResourceConfig(string res)
    {
        resConfig.Remove(res);
    }

    /// <summary>
    /// Keeps the resource loaded for good.
    /// </summary>
    public void SetResRegular(string res)
    {
        regularRes.Add(res);
    }

    /// <summary>
    /// Calls back 1 once the resource's bundle and the bundles it depends on are loaded, 0 when one
    /// of them cannot be loaded.
    /// </summary>
    public void RequeseResourceAsync(string res, Action<int> callback)
    {
        Global.AssetLoadManager.StartCoroutine(RequestAsync(res, callback));
    }

    private IEnumerator RequestAsync(string res, Action<int> callback)
    {
        string abName = GetBundleName(res);
        bool ok = false;
        yield return Global.AssetLoadManager.LoadWithDependencies(abName, GetDownloadKey(res, abName), false, null, (loaded) => ok = loaded);
        if (ok)
        {
            Hold(res, abName);
        }
        if (callback != null)
        {
            callback(ok ? 1 : 0);
        }
    }

    /// <summary>
    /// Loads every resource of the list at once, from the package or from downloaded files already
    /// on disk with the right MD5 (nothing is downloaded here); true when all of them loaded.
    /// </summary>
    public bool RequestBatchResource(List<string> resList)
    {
        AssetLoadManager loader = Global.AssetLoadManager;
        bool allLoaded = true;
        for (int i = 0; i < resList.Count; i++)
        {
            string res = resList[i];
            string abName = GetBundleName(res);
            string[] deps = loader.GetDependencies(abName);
            bool ok = true;
            for (int j = 0; j < deps.Length; j++)
            {
                ok = loader.LoadBundleNow(deps[j], GetDownloadKey(deps[j], deps[j])) && ok;
            }
            ok = loader.LoadBundleNow(abName, GetDownloadKey(res, abName)) && ok;
            if (ok)
            {
                Hold(res, abName);
            }
            allLoaded = allLoaded && ok;
        }
        return allLoaded;
    }

    /// <summary>
    /// Loads the resources of the list: first the downloaded bundles among them and their
    /// dependencies through one MultiResourceLoader, then each resource's bundles. Calls back with
    /// the number of list entries loaded, and reports progress from 0 to 1.
    /// </summary>
    public void RequeseBatchReourceAsync(List<string> resList, Action<int> callback, Action<float> progressHandler)
    {
        Global.AssetLoadManager.StartCoroutine(RequestBatchAsync(new List<string>(resList), callback, progressHandler));
    }

    private IEnumerator RequestBatchAsync(List<string> resList, Action<int> callback, Action<float> progressHandler)
    {
        AssetLoadManager loader = Global.AssetLoadManager;

        // Downloaded bundles not loaded yet, each once.
        MultiResourceLoader multiLoader = new MultiResourceLoader();
        HashSet<string> pushed = new HashSet<string>();
        for (int i = 0; i < resList.Count; i++)
        {
            string abName = GetBundleName(resList[i]);
            string[] deps = loader.GetDependencies(abName);
            for (int j = 0; j < deps.Length; j++)
            {
                PushDownload(multiLoader, pushed, deps[j], GetDownloadKey(deps[j], deps[j]));
            }
            PushDownload(multiLoader, pushed, abName, GetDownloadKey(resList[i], abName));
        }

        float steps = pushed.Count + resList.Count;
        if (pushed.Count > 0)
        {
            bool finished = false;
            multiLoader.StartLoad((count) => finished = true, (value) =>
            {
                if (progressHandler != null)
                {
                    progressHandler(value * pushed.Count / steps);
                }
            });
            while (!finished)
            {
                yield return null;
            }
        }

        int loadedCount = 0;
        for (int i = 0; i < resList.Count; i++)
        {
            string res = resList[i];
            string abName = GetBundleName(res);
            bool ok = false;
            yield return loader.LoadWithDependencies(abName, GetDownloadKey(res, abName), true, null, (loaded) => ok = loaded);
            if (ok)
            {
                Hold(res, abName);
                loadedCount++;
            }
            if (progressHandler != null)
            {
                progressHandler((pushed.Count + i + 1) / steps);
            }
        }

        if (progressHandler != null)
        {
            progressHandler(1f);
        }
        if (callback != null)
        {
            callback(loadedCount);
        }
    }

    private void PushDownload(MultiResourceLoader multiLoader, HashSet<string> pushed, string abName, string dwnKey)
    {
        if (dwnKey == null || pushed.Contains(dwnKey) || Global.AssetLoadManager.FindBundle(abName) != null)
        {
            return;
        }
        pushed.Add(dwnKey);
        multiLoader.PushResInfo(AssetLoadManager.DownloadedName(dwnKey), DWNResourceManager.Instance.GetResMD5(dwnKey));
    }

    /// <summary>
    /// Unloads the resources that no longer need to be loaded: those that were loaded from a config
    /// entry since removed (a sub-app's, once it is unloaded), unless regular. A bundle is unloaded
    /// when no loaded resource holds it any more.
    /// </summary>
    public void UnloadUnUseReource()
    {
        List<string> unused = new List<string>();
        foreach (KeyValuePair<string, LoadedResource> pair in loadedRes)
        {
            if (pair.Value.configured && !resConfig.ContainsKey(pair.Key) && !regularRes.Contains(pair.Key))
            {
                unused.Add(pair.Key);
            }
        }

        AssetLoadManager loader = Global.AssetLoadManager;
        for (int i = 0; i < unused.Count; i++)
        {
            string[] bundles = loadedRes[unused[i]].bundles;
            loadedRes.Remove(unused[i]);
            for (int j = 0; j < bundles.Length; j++)
            {
                AssetBundleInfo info = loader.FindBundle(bundles[j]);
                if (info == null)
                {
                    continue;
                }
                info.m_ReferencedCount--;
                if (info.m_ReferencedCount <= 0)
                {
                    loader.UnloadAssetBundle(bundles[j]);
                }
            }
        }
    }

    private string GetBundleName(string res)
    {
        string abName;
        return resConfig.TryGetValue(res, out abName) ? abName : res;
    }

    /// <summary>
    /// The name under which DWNResourceManager knows the bundle as downloaded: the resource's, else
    /// the bundle's; null when the bundle comes from the package.
    /// </summary>
    internal static string GetDownloadKey(string res, string abName)
    {
        if (DWNResourceManager.Instance.IsDWNRes(res))
        {
            return res;
        }
        if (DWNResourceManager.Instance.IsDWNRes(abName))
        {
            return abName;
        }
        return null;
    }

    // The resource now holds its bundles, once.
    private void Hold(string res, string abName)
    {
        if (loadedRes.ContainsKey(res))
        {
            return;
        }

        string[] deps = Global.AssetLoadManager.GetDependencies(abName);
        string[] bundles = new string[deps.Length + 1];
        Array.Copy(deps, bundles, deps.Length);
        bundles[deps.Length] = abName;
        for (int i = 0; i < bundles.Length; i++)
        {
            AssetBundleInfo info = Global.AssetLoadManager.FindBundle(bundles[i]);
            if (info != null)
            {
                info.m_ReferencedCount++;
            }
        }

        LoadedResource loaded = new LoadedResource();
        loaded.bundles = bundles;
        loaded.configured = resConfig.ContainsKey(res);
        loadedRes[res] = loaded;
    }
}
