/*
 * Holds at most two asset bundle manifests, a main one and one sub manifest tied to a root
 * directory prefix, and answers bundle lookups from one of them. Both lookup methods pick the sub
 * manifest when the bundle name starts with the current prefix and fall back to main otherwise.
 * RemoveManifest clears the sub only when given that same prefix.
 */
using UnityEngine;

public class AssetManifestManager
{
    private static AssetManifestManager _instance;

    private AssetBundleManifest main;

    private AssetBundleManifest sub;

    private string crtSubRootDir;

    private AssetManifestManager()
    {
    }

    public static AssetManifestManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AssetManifestManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// A null manifest is ignored, and a new non-empty rootDir replaces the previous sub manifest
    /// and prefix, since only one sub is kept.
    /// </summary>
    public void AddManifest(AssetBundleManifest manifest, string rootDir = "")
    {
        if (manifest != null)
        {
            if (string.IsNullOrEmpty(rootDir))
            {
                main = manifest;
            }
            else
            {
                sub = manifest;
                crtSubRootDir = rootDir;
            }
        }
    }

    public void RemoveManifest(string rootDir)
    {
        if (string.Equals(rootDir, crtSubRootDir))
        {
            sub = null;
            crtSubRootDir = string.Empty;
        }
    }

    public string[] GetDependencies(string abName)
    {
        AssetBundleManifest man = null;
        // With prefix "dlc/", "dlc/hero" is looked up in sub and "ui/main" in main.
        if (!string.IsNullOrEmpty(crtSubRootDir) && abName.StartsWith(crtSubRootDir))
        {
            man = sub;
        }
        else
        {
            man = main;
        }

        return man.GetAllDependencies(abName);
    }

    public bool ExistAssetBundle(string abName)
    {
        AssetBundleManifest man = null;
        if (!string.IsNullOrEmpty(crtSubRootDir) && abName.StartsWith(crtSubRootDir))
        {
            man = sub;
        }
        else
        {
            man = main;
        }

        string[] bundles = man.GetAllAssetBundles();
        // Needs an exact, case-sensitive match against the names listed in the chosen manifest.
        if (System.Array.IndexOf(bundles, abName) >= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reports only the main manifest.
    /// </summary>
    public bool HasManifest()
    {
        return main != null;
    }
}
