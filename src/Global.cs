using UnityEngine;

/// <summary>
/// 全局设置与引用: the app's static settings, the server addresses from the shipped settings file,
/// and the shared managers.
/// </summary>
public static class Global
{
    /// <summary>
    /// Settings file in the shipped package (Application.streamingAssetsPath), read by ConfigFile.
    /// </summary>
    private const string ServerConfigFileName = "ServerConfig.txt";

    /// <summary>
    /// Extension of the app's asset bundles ("name.unity3d").
    /// </summary>
    public const string BundleExtName = "unity3d";

    public const int FrameRate = 30;

    /// <summary>
    /// 0 lets Application.targetFrameRate set the rate.
    /// </summary>
    public const int VSyncCount = 0;

    /// <summary>
    /// Version file of the package: three dot-separated numbers, e.g. "1.0.0".
    /// </summary>
    public const string PackageVersionFileName = "version.txt";

    /// <summary>
    /// Check list of the package: one relative path a line, optionally followed by '|' and more
    /// fields (the server's list has the file's MD5 there).
    /// </summary>
    public const string PackageCheckListFileName = "checklist.txt";

    /// <summary>
    /// Version of the runtime package, set by the unpack and update tasks.
    /// </summary>
    public static string clientVersion = string.Empty;

    /// <summary>
    /// The start component on the main scene object; it sets this in Awake.
    /// </summary>
    public static MonoBehaviour MainTick { get; set; }

    public static GestureManager GestureManager { get; set; }

    private static ConfigFile serverConfig;

    private static Transform templates;

    /// <summary>
    /// Loaded when first asked, and again if the package folder has changed since.
    /// </summary>
    public static ConfigFile ServerConfig
    {
        get
        {
            string path = Application.streamingAssetsPath + "/" + ServerConfigFileName;
            if (serverConfig == null || serverConfig.FilePath != path)
            {
                serverConfig = new ConfigFile(path);
            }
            return serverConfig;
        }
    }

    /// <summary>
    /// API server address, ending with "/". Defaults to ServerINI.host.
    /// </summary>
    public static string serverHost
    {
        get { return ServerConfig.GetValue("serverHost", ServerINI.host); }
    }

    /// <summary>
    /// Resource server address, ending with "/". Defaults to ServerINI.resHost.
    /// </summary>
    public static string resServerHost
    {
        get { return ServerConfig.GetValue("resServerHost", ServerINI.resHost); }
    }

    /// <summary>
    /// The task manager registered in ManagerCollect, made on first use.
    /// </summary>
    public static TaskManager TaskManager
    {
        get { return TSingleton<ManagerCollect>.Instance.AddManager<TaskManager>("TaskManager"); }
    }

    /// <summary>
    /// The asset load manager registered in ManagerCollect (null before InitEnvironmentTask adds it).
    /// </summary>
    public static AssetLoadManager AssetLoadManager
    {
        get { return TSingleton<ManagerCollect>.Instance.GetManager<AssetLoadManager>("AssetLoadManager"); }
    }

    /// <summary>
    /// Parent of the UI templates: UIRoot/MessageCanvas/Templates, found when first asked.
    /// </summary>
    public static Transform Templates
    {
        get
        {
            if (templates == null)
            {
                GameObject uiroot = GameObject.Find("UIRoot");
                if (uiroot != null)
                {
                    templates = uiroot.transform.Find("MessageCanvas/Templates");
                }
            }
            return templates;
        }
    }
}
