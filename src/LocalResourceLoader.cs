/*
 * Wraps Unity's AssetBundle.LoadFromFileAsync request behind IResourceLoader and passes progress,
 * completion and the bundle straight through from it. GetErrorMsg never reports an error.
 */
using UnityEngine;

public class LocalResourceLoader : IResourceLoader
{
	AssetBundleCreateRequest req;

	public LocalResourceLoader(string path)
	{
		Debug.Log(path);
		req = AssetBundle.LoadFromFileAsync(path);
	}

	public float GetProgress()
	{
		return req.progress;
	}

	public bool IsDone()
	{
		return req.isDone;
	}

	public  AssetBundle GetAssetBundle()
	{
		return req.assetBundle;
	}

	public string GetErrorMsg()
	{
		return null;
	}

	public void Dispose()
	{
		req = null;
	}
}
