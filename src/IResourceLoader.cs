/*
 * Pollable asset-bundle load handle: progress, completion, bundle, error text, disposal.
 */
using UnityEngine;
/// <summary>
/// Resources.LoadFromCacheAsync的回调接口
/// </summary>
public interface IResourceLoader 
{
    float GetProgress();

    bool IsDone();

    AssetBundle GetAssetBundle();

    string GetErrorMsg();

    void Dispose();
}
