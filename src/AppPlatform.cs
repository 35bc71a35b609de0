using UnityEngine;

/// <summary>
/// Paths and names that depend on the platform. Local paths end with "/" because callers append
/// file names. The runtime folders live under Application.persistentDataPath:
/// runtime/package/ (the unpacked, updatable package) and runtime/res/ (downloaded resources).
/// </summary>
public static class AppPlatform
{
    /// <summary>
    /// Prefix that turns a local path into a URL for WWW.
    /// </summary>
    public static string CrtPlatformPrefixs
    {
        get { return "file://"; }
    }

    /// <summary>
    /// Root of the runtime folders.
    /// </summary>
    public static string RuntimeAssetsPath
    {
        get { return Application.persistentDataPath + "/runtime/"; }
    }

    public static Platform PlatformCurrent
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.OSXEditor: return Platform.OSXEditor;
                case RuntimePlatform.OSXPlayer: return Platform.OSXPlayer;
                case RuntimePlatform.WindowsPlayer: return Platform.WindowsPlayer;
                case RuntimePlatform.WindowsEditor: return Platform.WindowsEditor;
                case RuntimePlatform.IPhonePlayer: return Platform.IPhonePlayer;
                case RuntimePlatform.Android: return Platform.Android;
                default: return Platform.Unkown;
            }
        }
    }

    /// <summary>
    /// Makes the runtime folders.
    /// </summary>
    public static void Initialize()
    {
        FileUtil.CreateFolder(RuntimeAssetsPath);
        FileUtil.CreateFolder(GetRuntimeResPath());
        Debug.Log(string.Format("[AppPlatform] {0}, package:{1}, runtime:{2}", GetPackageName(), GetPackagePath(), RuntimeAssetsPath));
    }

    /// <summary>
    /// The shipped package (read only).
    /// </summary>
    public static string GetPackagePath()
    {
        return Application.streamingAssetsPath + "/";
    }

    /// <summary>
    /// The package copied out of the shipped one and updated from the server.
    /// </summary>
    public static string GetRuntimePackagePath()
    {
        return RuntimeAssetsPath + "package/";
    }

    /// <summary>
    /// Resources downloaded at run time (sub-apps, remote resources, tmp/).
    /// </summary>
    public static string GetRuntimeResPath()
    {
        return RuntimeAssetsPath + "res/";
    }

    /// <summary>
    /// The platform name; it also names the manifest bundle and the server's package folder.
    /// </summary>
    public static string GetPackageName()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android: return "Android";
            case RuntimePlatform.IPhonePlayer: return "IOS";
            default: return "Windows";
        }
    }

    /// <summary>
    /// Server folder, relative to Global.resServerHost, of the files named by their MD5.
    /// </summary>
    public static string GetServerAssetBundlePath()
    {
        return GetPackageName() + "/res/";
    }

    /// <summary>
    /// Server folder, relative to Global.resServerHost, of the images named by their MD5.
    /// </summary>
    public static string GetServerImagePath()
    {
        return "img/";
    }

    /// <summary>
    /// Name of the package the models' bundles are in: the platform's package.
    /// </summary>
    public static string GetModelPackageName()
    {
        return GetPackageName();
    }
}
