/*
 * Manages each sub-app's files under the runtime resource path, keyed by app id. It can check a
 * local file against an MD5, load and unload a sub-app's script bundle, resource config and Build
 * manifest, and read or write config files kept inside a base folder. LoadSubAppFiles registers
 * the script bundle with LuaFileUtils, fills subAppRes from res_config.txt, then loads the Build
 * manifest and reports through a callback. UnLoadSubAppFiles undoes these steps using the same
 * name strings and subAppRes. Read and write methods that take a path join it to a base folder and
 * refuse any result that resolves outside that folder.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using LitJson;
using LuaInterface;
using UnityEngine;
using System.Collections;

public class LocalFileManager
{
    /// <summary>
    /// Created lazily by Instance; the private constructor prevents any other instance, so
    /// subAppRes and crtAppManifest are shared by all callers.
    /// </summary>
    private static LocalFileManager _instance;

    //第三方应用资源 
    Dictionary<int, List<string>> subAppRes;
    //当前应用加载的mainfest文件
    AssetBundleManifest crtAppManifest;

    private LocalFileManager()
    {
        //subApp
        subAppRes = new Dictionary<int, List<string>>();
    }

    public static LocalFileManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalFileManager();
            }
            return _instance;
        }
    }


	public bool IsExistLocalResFile(string path,string md5)
    {
        // Returns true only when the file exists and its MD5 string equals md5 exactly, since
        // string.Equals compares ordinally and is case-sensitive.
        path = AppPlatform.GetRuntimeResPath() + path;
        if (File.Exists(path))
        {
            string fileMD5 = Util.MD5File(path);
            return string.Equals(md5, fileMD5);
        }
        return false;
    }

   
    /// <summary>
    /// 加载第三方应用 逻辑文件(js )
    /// </summary>
    /// <param name="appid"></param>
    /// <param name="bundleId"></param>
    public void LoadSubAppFiles(int appid, string bundleId, System.Action<int> callback)
    {

        //加载第三方应用ScriptBundle
        LoadSubAppScript(appid, bundleId);
        //加载应用资源路径
        LoadSubAppResConfig(appid);

        //加载应用main
        string subWgtPath = string.Format("res/{0}/Build", appid);
        // "Build" must appear among the resource names in res_config.txt; otherwise no manifest is
        // loaded and the callback still receives 0.
        if (!subAppRes.ContainsKey(appid) || subAppRes[appid].Count == 0 ||
            !subAppRes[appid].Contains("Build"))
        {
            callback(0);
            return;
        }
        // The manifest is registered under the "res/{appid}" prefix, the same key RemoveManifest
        // uses on unload; the callback gets -1 only when the loaded object is null.
        Global.AssetLoadManager.LoadAsset(subWgtPath, "AssetBundleManifest", delegate (UnityEngine.Object mainifest) {
            crtAppManifest = mainifest as AssetBundleManifest;
            AssetManifestManager.Instance.AddManifest(crtAppManifest, string.Format("res/{0}", appid));
            int result = mainifest == null ? -1 : 0;
            callback(result);
        }, null);

    }

    /// <summary>
    /// 卸载第三方应用 逻辑文件(js )
    /// </summary>
    /// <param name="appid"></param>
    /// <param name="bundleId"></param>
    public void UnLoadSubAppFiles(int appid, string bundleId, Action<int> callback)
    {
        //卸载第三方应用js脚本
        UnloadSubAppScript(appid, bundleId);

        //卸载第三方应用res.use
        UnLoadSubAppResCongfig(appid);
        //卸载第三方应用Bundle
        string subWgtPath = string.Format("res/{0}/Build", appid);
        // The manifest is removed after its bundle is unloaded, and unused resources are released
        // last; the callback always receives 0.
        Global.AssetLoadManager.UnloadAssetBundle(subWgtPath);
        AssetManifestManager.Instance.RemoveManifest(string.Format("res/{0}", appid));
        ResourceManager.Instance.UnloadUnUseReource();
        callback(0);
    }


    /// <summary>
    /// 加载第三方应用 逻辑文件中的script.unity3d (js)
    /// </summary>
    /// <param name="appid"></param>
    /// <param name="bundle"></param>
    bool LoadSubAppScript(int appid, string bundle)
    {
        // Reads {resPath}{appid}/script.unity3d and registers it under the bundle name, which
        // UnloadSubAppScript must pass again to get it back.
        string fileName = string.Format("{0}{1}/{2}", AppPlatform.GetRuntimeResPath(), appid, "script.unity3d");
        AssetBundle ab = AssetBundle.LoadFromFile(fileName);
        LuaFileUtils.Instance.AddSearchBundle(bundle, ab);
        return true;
    }

    /// <summary>
    /// 卸载第三方应用 逻辑文件中的script.unity3d (js)
    /// </summary>
    /// <param name="appid"></param>
    /// <param name="bundle"></param>
    bool UnloadSubAppScript(int appid, string bundle)
    {
        // Unload(true) also destroys objects that were loaded from this bundle, not just the
        // bundle data.
        AssetBundle ab = LuaFileUtils.Instance.RemoveSearchBundle(bundle);
        ab.Unload(true) ;
        ab = null;
        return true;
    }

    //加载应用资源路径
    void LoadSubAppResConfig(int appid)
    {
        List<string> appLst = null;
        if (!subAppRes.TryGetValue(appid,out appLst))
        {
            appLst = new List<string>();
            subAppRes.Add(appid,appLst);
        }
        else
        {
            // Clearing the existing list makes a reload replace the earlier entries instead of
            // adding duplicates.
            appLst.Clear();
        }


        string fileName = string.Format("{0}{1}/{2}", AppPlatform.GetRuntimeResPath(), appid, "res_config.txt");
        string jsonString = File.ReadAllText(fileName);
        JsonData jsonObj = LitJson.JsonMapper.ToObject(jsonString);
        if (jsonObj == null) return;
        // Each top-level key maps to an array of resource names. For example, appid 7 with
        // {"pack":["icon"]} registers res/7/icon against res/7/pack and records "icon" for later
        // removal.
        IDictionaryEnumerator ide = jsonObj.Enumerator();
        JsonData value = null;
        while (ide.MoveNext())
        {
            DictionaryEntry de = (DictionaryEntry)ide.Current;
            value = de.Value as JsonData;
            for (int i = 0; i < value.Count; i++)
            {
                ResourceManager.Instance.AddResourceConfig(string.Format("res/{0}/{1}", appid, value[i].ToString()), string.Format("res/{0}/{1}", appid, de.Key.ToString()));
                appLst.Add(value[i].ToString());
            }
        }
    }

    /// <summary>
    /// Removes every resource recorded by the last load; the list stays in subAppRes until the next
    /// load clears it.
    /// </summary>
    void UnLoadSubAppResCongfig(int appid)
    {
        List<string> appLst = null;
        if(subAppRes.TryGetValue(appid,out appLst))
        {
            for(int i = 0,len= appLst.Count;i<len ; i ++)
            {
                ResourceManager.Instance.RemoveResourceConfig(string.Format("res/{0}/{1}", appid, appLst[i]));
            }
        }
    }

    /// <summary>
    /// 增加res下载的res的md5
    /// </summary>
    /// <param name="appid"></param>
    /// <param name="res"></param>
    /// <param name="md5"></param>
    public void AddSubAppDWNResourceMD5(int appid, string res, string md5)
    {
        // Uses the same res/{appid}/{res} key form as the resource config, so both managers
        // address one resource by the same string.
        string addrPath = string.Format("res/{0}/{1}", appid, res);
        DWNResourceManager.Instance.AddResourceMD5(addrPath, md5);
    }

    public void RemoveSubAppDWNResourceMD5(int appid, string res)
    {
        string addrPath = string.Format("res/{0}/{1}", appid, res);
        DWNResourceManager.Instance.RemoveResourceMD5(addrPath);
    }

    public bool ExisitLocalResFile(int appid, string resName)
    {
        string fileName = string.Format("{0}{1}/{2}", AppPlatform.GetRuntimeResPath(), appid, resName);
        // Names such as "../other" resolve outside the app folder and return false before the disk
        // is checked.
        if (!IsInsideFolder(string.Format("{0}{1}", AppPlatform.GetRuntimeResPath(), appid), fileName))
        {
            return false;
        }
        return File.Exists(fileName);
    }

    /// <summary>
    /// 应用基础文件
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public string ReadConfig(string path)
    {
        // Reads from the package path, not the per-app resource path, but the same containment
        // check applies.
        path = AppPlatform.GetRuntimePackagePath() + path;
        if (!IsInsideFolder(AppPlatform.GetRuntimePackagePath(), path))
        {
            return string.Empty;
        }

        return ReadJsonFile(path);
    }

    public bool WriteConfig(string path,string content)
    {
        path = AppPlatform.GetRuntimePackagePath() + path;
        if (!IsInsideFolder(AppPlatform.GetRuntimePackagePath(), path))
        {
            return false;
        }
        return WriteJsonFile(path, content);
    }

    /// <summary>
    /// 应用可写 内部文件
    /// </summary>
    /// <param name="appid"></param>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public string ReadSubAppConfig(int appid, string fileName)
    {
        string path = string.Format("{0}{1}/{2}", AppPlatform.GetRuntimeResPath(), appid, fileName);
        if (!IsInsideFolder(string.Format("{0}{1}", AppPlatform.GetRuntimeResPath(), appid), path))
        {
            return string.Empty;
        }
        return ReadJsonFile(path);
    }

    public bool WriteSubAppConfig(int appid, string fileName,string content)
    {
        string path = string.Format("{0}{1}/{2}", AppPlatform.GetRuntimeResPath(), appid, fileName);
        if (!IsInsideFolder(string.Format("{0}{1}", AppPlatform.GetRuntimeResPath(), appid), path))
        {
            return false;
        }
        return WriteJsonFile(path, content);
    }

    /// <summary>
    /// Both paths are resolved to full form before comparing, so ".." segments are applied first;
    /// an empty folder means the current directory.
    /// </summary>
    private static bool IsInsideFolder(string folder, string path)
    {
        string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            // The trailing separator stops sibling folders from matching. For example, root /r/12/
            // does not prefix /r/123/a, while bare /r/12 would.
            root += Path.DirectorySeparatorChar;
        }
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }

    string ReadJsonFile(string path)
    {
        // A missing file gives the same empty string as a rejected path, so callers cannot tell
        // the two cases apart.
        if (File.Exists(path))
        {
            return File.ReadAllText(path);
        }
        else
        {
            return string.Empty;
        }
    }

    bool WriteJsonFile(string path, string content)
    {
        // Overwrites the whole file as UTF-8; any IO exception propagates, so true is returned
        // only when the write completed.
        File.WriteAllText(path, content, Encoding.UTF8);
        return true;
    }

    public bool ClearSubAppCache(int appid)
    {
        // Recursively deletes the whole app folder, including script.unity3d and res_config.txt;
        // returns false when no folder exists.
        string dirPath = string.Format("{0}{1}",AppPlatform.GetRuntimeResPath(),appid);
        if (Directory.Exists(dirPath))
        {
            Directory.Delete(dirPath, true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// True whenever the app folder exists, whatever it contains.
    /// </summary>
    public bool IsSunAppCache(int appid)
    {
        string dirPath = string.Format("{0}{1}", AppPlatform.GetRuntimeResPath(), appid);
        return Directory.Exists(dirPath);
    }

}
