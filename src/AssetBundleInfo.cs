using UnityEngine;

/// <summary>
/// A loaded asset bundle, kept by AssetLoadManager under its bundle name.
/// </summary>
public class AssetBundleInfo
{
    public AssetBundle m_AssetBundle;

    /// <summary>
    /// How many holders keep the bundle loaded: each resource loaded by ResourceManager that uses it,
    /// and the font bundle's own hold. ResourceManager.UnloadUnUseReource unloads it at zero.
    /// </summary>
    public int m_ReferencedCount;

    public AssetBundleInfo(AssetBundle assetBundle)
    {
        m_AssetBundle = assetBundle;
        m_ReferencedCount = 0;
    }
}
