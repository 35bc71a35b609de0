/*
 * Loads one asset bundle for IResourceLoader callers: the constructor starts the Load coroutine,
 * which reads the local file at path when its MD5 matches, or otherwise downloads the bundle named
 * by its MD5 from the resource server, checks the bytes and caches them at path. Callers poll
 * IsDone, then read the bundle or the error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public class DWNResourceLoader : IResourceLoader
{
	private string path;
	private string md5;
	private WWW www;
	private bool isDone;
	private string md5Error;


	public DWNResourceLoader(string path, string md5)
	{
		this.path = path;
		// The hash is compared case-sensitively with Util.MD5File results, so the expected value
		// is normalized to lower case first.
		this.md5 = md5.ToLower();
		isDone = false;
		Global.TaskManager.StartCoroutine(Load());
	}

	~DWNResourceLoader()
	{
		if (null != www)
		{
			www.Dispose();
		}
	}

	private IEnumerator Load()
	{
		bool needDownload = true;
		if (File.Exists(path))
		{
			var fileMD5 = Util.MD5File(path);
			needDownload = md5 != fileMD5;
		}
		var url = "";
		if (needDownload)
		{
			// On the server the bundle's file name is its MD5, so a changed hash points to a new
			// URL.
			url = Global.resServerHost + AppPlatform.GetServerAssetBundlePath() + md5;
		}
		else
		{
			url = AppPlatform.CrtPlatformPrefixs + path;
		}
		www = new WWW(url);

		yield return www;

		// Local reads skip this block, so only downloaded bytes are hashed and written to disk.
		if (string.IsNullOrEmpty(www.error) && needDownload)
		{
			var remoteMD5 = Util.MD5File(www.bytes);
			if (string.Equals(md5, remoteMD5))
			{
				var pathName = System.IO.Path.GetDirectoryName(path);
				if (!Directory.Exists(pathName))
				{
					Directory.CreateDirectory(pathName);
				}

				File.WriteAllBytes(path, www.bytes);
			}
			else
			{
				md5Error = "md5 mismatch: " + remoteMD5;
			}
		}

		isDone = true;
	}

	public float GetProgress()
	{
		return www.progress;
	}

	public bool IsDone()
	{
		return isDone;
	}

	public AssetBundle GetAssetBundle()
	{
		// A hash mismatch withholds the bundle even though the request itself succeeded.
		return md5Error == null ? www.assetBundle : null;
	}

	public string GetErrorMsg()
	{
		return md5Error ?? www.error;
	}

	public void Dispose()
	{
		if (null != www)
		{
			www.Dispose();
			www = null;
		}
	}
}
