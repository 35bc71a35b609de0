/*
 * Static helpers that wrap Unity, UGUI, Vuforia and project managers behind plain methods that
 * take strings, GameObjects, numbers and callbacks. The class holds no state of its own. The
 * Vuforia helpers work through VuforiaManager.Instance and the Vuforia singletons. LoadQCAR and
 * UnLoadQCAR do nothing while no VuforiaManager instance exists, and InitVuforia adds one to the
 * "AR" object when it lacks one. The remaining helpers search, toggle or create components on the
 * objects they are given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static class NativeBridge
{
    public static AssetLoadManager GetLoadManager()
    {
        // Fetches the manager registered under the string key "AssetLoadManager" from the
        // ManagerCollect singleton.
        return TSingleton<ManagerCollect>.Instance.GetManager<AssetLoadManager>("AssetLoadManager");
    }

    public static System.Type GetUnityType(string name)
    {
        // Builds an assembly-qualified name, so "Camera" becomes "UnityEngine.Camera,UnityEngine";
        // Type.GetType returns null when no such type is found.
        return System.Type.GetType(string.Format("UnityEngine.{0},UnityEngine", name));
    }

    public static System.Type GetUGUIType(string name)
    {
        // Asks the UI types' own assembly (UnityEngine.UI in the engine) for "UnityEngine.UI.<name>";
        // null when there is no such type.
        return typeof(Text).Assembly.GetType("UnityEngine.UI." + name);
    }

    public static void RemoveComponentByName(GameObject go, string componentName)
    {
        if (go != null &&
           !string.IsNullOrEmpty(componentName))
        {
            // The string overload of GetComponent matches by type name. DestroyImmediate removes
            // the component at once rather than at the end of the frame, so a GetComponent right
            // after this no longer finds it.
            Component comp = go.GetComponent(componentName);
            if (comp != null)
                GameObject.DestroyImmediate(comp);
        }
    }

    public static bool IsRuntimeEnv()
    {
        // Always reports true.
        return true;
    }

    public static void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if (null == obj)
        {
            return;
        }
        
        // The layer is set before descending, so obj and every object below it, at any depth, ends
        // on newLayer.
        obj.layer = newLayer;

        foreach (Transform child in obj.transform)
        {
            if (null == child)
            {
                continue;
            }
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    /// <summary>
    /// Depth-first search for a descendant called name; parent itself is not checked and must not
    /// be null. Children are scanned from last to first, and each child's whole subtree is searched
    /// before its previous sibling. Example: if children A and B each have a child "X", B's "X" is
    /// returned. Returns null for an empty name or when nothing matches.
    /// </summary>
    public static Transform GetChildrenRecursion(Transform parent, string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        int i = parent.childCount;
        Transform trans = null;
        for (; i > 0; i--)
        {
            trans = parent.GetChild(i - 1);
            if (trans.name.Equals(name))
            {
                break;
            }
            else
            {
                // When a child's subtree has no match, trans is left holding that null, so a loop
                // that ends without a match returns null; with no children the loop never runs and
                // trans stays null.
                trans = GetChildrenRecursion(trans, name);
                if (trans != null)
                {
                    break;
                }
            }

        }
        return trans;
    }

    public static GameObject ScreenRayCast(Vector3 pos, int layer)
    {
        // layer is an index, not a mask; layer 8 becomes 1 << 8 = 256, so only colliders on that
        // single layer can be hit. The ray runs from Camera.main through screen point pos, with no
        // distance limit.
        int newLayer = 1 << layer;
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hit;
        bool raycast = Physics.Raycast(ray, out hit, Mathf.Infinity, newLayer);
        if (raycast)
        {
            return hit.transform.gameObject;
        }
        return null;
    }

    /// <summary>
    /// 计算字符串的MD5值
    /// </summary>
    public static string MD5String(string str)
    {
        return Util.MD5String(str);
    }

    /// <summary>
    /// 获取当前动画的名称的hash值
    /// </summary>
    public static int GetAnimatCurrentStateInfoHash(Animator ani)
    {
        // Returns 0 for a missing animator; otherwise reads the state of the base layer, index 0.
        if (ani == null) return 0;

        return ani.GetCurrentAnimatorStateInfo(0).shortNameHash;
    }

    /// <summary>
    /// 当前动画的播放进度  0 - 1
    /// </summary>
    public static float GetAnimatCurrentStateNormalizedTiem(Animator ani)
    {
        // Returns -1 for a missing animator; otherwise reads base layer 0.
        if (ani == null) return -1;

        return ani.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }

    public static GameObject GameObjectInstantiateByParent(UnityEngine.Object obj,Transform parent)
    {
        // The `as` cast yields null when the clone is not a GameObject, for example when obj is a
        // Component.
        return GameObject.Instantiate(obj, parent) as GameObject;
    }

    /// <summary>
    /// 获取所有Template.
    /// </summary>
    /// <returns></returns>
    public static List<UITemplateFlag> FindAllUITemplate()
    {
        // FindObjectsOfTypeAll also returns inactive objects and loaded assets that are not in a
        // scene.
        UITemplateFlag[] templates = Resources.FindObjectsOfTypeAll<UITemplateFlag>();

        return new List<UITemplateFlag>(templates);
    }

    public static GameObject AddNewTemplate(string type,string subType)
    {
        // The new object is named after type, gets an Image so it draws as UI, and is parented
        // under Global.Templates.
        GameObject go = new GameObject(type);
        var templateFlag = go.AddComponent<UITemplateFlag>();
        templateFlag.type = type;
        templateFlag.subType = subType;
        go.AddComponent<Image>();
        go.transform.SetParent(Global.Templates);
        return go;
    }

    /// <summary>
    /// 根据id获取跟踪目标.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static GameObject GetTrackTargetById(string name)
    {
        // The targets of the loaded dataset, by the names VuforiaManager gave them.
        GameObject target = null;
        if (VuforiaManager.Instance != null && VuforiaManager.Instance.dicTB != null)
        {
            VuforiaManager.Instance.dicTB.TryGetValue(name, out target);
        }
        return target;
    }

    /// <summary>
    /// 加载本地已有assetbundle的资源.
    /// </summary>
    /// <param name="abName">Ab name.</param>
    /// <param name="assetName">Asset name.</param>
    public static UnityEngine.Object GetExisitAssetBundleAsset(string abName, string assetName)
    {
        // Appends the bundle extension, so "ui" becomes "ui." plus Global.BundleExtName. When the
        // bundle is not among the downloaded ones, the string returned through file is logged and
        // null is returned.
        abName = abName + "." + Global.BundleExtName;
        string file;
        AssetBundleInfo assetBundleInfo = Global.AssetLoadManager.GetDownloadedAssetBundle(abName, out file);
        if (assetBundleInfo == null)
        {
            DebugConsole.Log(file);
            return null;
        }
        return assetBundleInfo.m_AssetBundle.LoadAsset(assetName);
    }

    /// <summary>
    /// 获取模型的延迟时间.
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static float GetModelDelay(GameObject go)
    {
        // A Delay on go itself wins; otherwise the first one in its children is used, including
        // inactive ones. Returns 0 when there is none.
        var d = go.GetComponent<Delay>();
        if(null == d)
            d = go.GetComponentInChildren<Delay>(true);
        if (null != d)
            return d.delayTime;
        return 0;
    }

    /// <summary>
    /// 打开/关闭延迟事件
    /// </summary>
    /// <param name="go"></param>
    /// <param name="open"></param>
    public static void SwitchModelDelay(GameObject go,bool open)
    {
        var d = go.GetComponent<Delay>();
        if (null == d)
            d = go.GetComponentInChildren<Delay>(true);
        if(null != d)
        {
            // Only the first Delay found is changed, and delayOnStart and enabled always receive
            // the same value.
            d.delayOnStart = open;
            d.enabled = open;
        }
    }

    public static void AddDropDownOption(Dropdown dropdown, string option)
    {
        if (dropdown == null)
            return;
        List<Dropdown.OptionData> list = dropdown.options;
        // Options are matched on exact text, so adding a text that is already present does
        // nothing.
        Dropdown.OptionData find = list.Find(o => o.text == option);
        if(null == find)
            dropdown.AddOptions(new List<string>() { option });
    }

    /// <summary>
    ///  加载识别图
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    public static void LoadQCAR(string path, string name, Action<int> callback)
    {
        if (VuforiaManager.Instance != null)
        {
            // path is relative to the runtime resource root and is prefixed with it here; callback
            // is handed to the manager unchanged.
            path = AppPlatform.GetRuntimeResPath() + path;
            VuforiaManager.Instance.LoadDataset(path, name, callback);
        }
    }

    public static void UnLoadQCAR(string name, Action<int> callback)
    {
        if (VuforiaManager.Instance != null)
            VuforiaManager.Instance.DestroyDatasetByName(name, callback);
    }

    public static void InitVuforia(Action<int> callback)
    {
        // Needs a scene object named "AR" with a child "ARCamera". When that camera is already
        // active the method returns early, and callback is never registered or called.
        GameObject go = GameObject.Find("AR");
        GameObject cameraGo = go.transform.Find("ARCamera").gameObject;
        if (cameraGo.activeInHierarchy)
        {
            return;
        }

        cameraGo.SetActive(true);
        var tracker = go.GetComponent<VuforiaManager>();
        if (tracker == null)
        {
            tracker = go.AddComponent<VuforiaManager>();
            // Awake sets Instance too; this sets it for the component added here.
            VuforiaManager.Instance = tracker;
        }

        // callback receives 0 once Vuforia reports that it has started.
        Vuforia.VuforiaBehaviour.Instance.RegisterVuforiaStartedCallback(()=> {
            callback(0);
        });
    }

    public static void EnableVuforia()
    {
        Vuforia.VuforiaBehaviour.Instance.enabled = true;
        Vuforia.VideoBackgroundManager.Instance.enabled = true;

        // Uses Android's Java bridge to get the current activity from UnityPlayer and call its
        // "requestFocusable" method.
        AndroidJavaClass au = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = au.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("requestFocusable");
    }

    public static void DisableVuforia()
    {
        Vuforia.VuforiaBehaviour.Instance.enabled = false;
        Vuforia.VideoBackgroundManager.Instance.enabled = false;
    }

    public static void EnableVuforiaTracker()
    {
        // GetTracker returns null when no ObjectTracker exists; continuous autofocus is requested
        // either way.
        var tracker = Vuforia.TrackerManager.Instance.GetTracker<Vuforia.ObjectTracker>();
        if (tracker != null)
        {
            tracker.Start();
        }
        CameraAutoFocus();
    }

    public static void DisableVuforiaTracker()
    {
        var tracker = Vuforia.TrackerManager.Instance.GetTracker<Vuforia.ObjectTracker>();

        // Logs whether the tracker is missing.
        Debug.Log(tracker == null);
        if (tracker != null)
        {
            tracker.Stop();
        }
    }

    /// <summary>
    /// Vuforia相机自动对焦
    /// </summary>
    public static void CameraAutoFocus()
    {
        Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    public static void SetVuforiaMaxImageTargetNum(int num)
    {
        // The hint caps how many image targets can be tracked at the same time.
        Vuforia.VuforiaUnity.SetHint(Vuforia.VuforiaUnity.VuforiaHint.HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS,
            num);
    }

    public static void PauseVuforiaCamera()
    {
        Vuforia.CameraDevice.Instance.Stop();
    }

    public static void PlayVuforiaCamera()
    {
        Vuforia.CameraDevice.Instance.Start();
    }

    public static void SwitchFrontOrBackCamera()
    {
        VuforiaManager.Instance.SelectFrontOrBackCamera();
    }

    public static void DisableRender(GameObject go,bool includeChildren)
    {
        if (go != null)
        {
            var render = go.GetComponent<Renderer>();
            // Unity's bool conversion of an Object is false for null or destroyed objects; with
            // includeChildren, only direct children are changed, not grandchildren.
            if (!!render)
            {
                render.enabled = false;
            }
            if (!includeChildren)
            {
                return;
            }
    
            for (int i = 0; i < go.transform.childCount; ++i)
            {
                render = go.transform.GetChild(i).GetComponent<Renderer>();
                if (!!render)
                {
                    render.enabled = false;
                }
            }
        }
    }

    public static void EnableRender(GameObject go, bool includeChildren)
    {
        if (go != null)
        {
            var render = go.GetComponent<Renderer>();
            if (!!render)
            {
                render.enabled = true;
            }
            if (!includeChildren)
            {
                return;
            }

            for (int i = 0; i < go.transform.childCount; ++i)
            {
                // Same one-level scope as DisableRender: grandchildren are left as they are.
                render = go.transform.GetChild(i).GetComponent<Renderer>();
                if (!!render)
                {
                    render.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// 设置粒子的循环
    /// </summary>
    /// <param name="go"></param>
    /// <param name="includeChidren"></param>
    /// <param name="loop"></param>
    public static void SetPartcileLoop(GameObject go, bool includeChidren, bool loop)
    {
        // With includeChidren, the method recurses through every descendant, unlike the renderer
        // helpers. ParticleSystem.MainModule is a struct, but setting loop through this copy still
        // changes the particle system.
        ParticleSystem ps = go.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ParticleSystem.MainModule main = ps.main;
            main.loop = loop;
        }

        if (includeChidren)
        {
            int childCount = go.transform.childCount;
            for (int i = 0; i < childCount; ++i)
            {
                SetPartcileLoop(go.transform.GetChild(i).gameObject, includeChidren, loop);
            }
        }
    }

    public static void AddTextLink(Text text, string url)
    {
        if(text != null)
        {
            // Reuses an existing LinkText or adds one, and enables it again in case it was
            // disabled.
            var link = text.gameObject.GetComponent<LinkText>();
            if (link == null)
                link = text.gameObject.AddComponent<LinkText>();
            link.enabled = true;
            link.linkURL = url;
        }
    }

    public static void RemoveTextLink(Text text)
    {
        if (text != null)
        {
            var link = text.gameObject.GetComponent<LinkText>();
            if (link != null)
                GameObject.DestroyImmediate(link);
        }
    }

    public static void ResetScrollViewContent(GameObject scrollViewGo, GameObject content)
    {
        if(scrollViewGo != null && content != null)
        {
            // Points the ScrollRect at content's RectTransform; scrollViewGo is expected to carry
            // a ScrollRect.
            ScrollRect scroll = scrollViewGo.GetComponent<ScrollRect>();
            scroll.content = content.GetComponent<RectTransform>();
        }
    }
}
