/*
 * Downloads a queue of asset bundles one at a time, each through a DWNResourceLoader. StartLoad
 * hooks Update onto TaskManager.OnUpdate, and Update polls the current loader every frame. When
 * the queue is empty, LoadNext unhooks Update, passes the success count to the callback and
 * reports progress 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiResourceLoader
{
	List<string> resList;
	List<string> resMD5;
	private Action<int> callback;
	private Action<float> progress;
	private DWNResourceLoader crtLoader;
	private int sucCount;
	private bool isLoading;
	private float totalProgress;
	private int totalCount;

	public MultiResourceLoader()
	{
		resList = new List<string>();
		resMD5 = new List<string>();
	}

	public  void PushResInfo(string res, string md5)
	{
		res = AppPlatform.GetRuntimeResPath() + res;
		resList.Add(res);
		resMD5.Add(md5);
	}

	public  void StartLoad(Action<int> cb, Action<float> progrss)
	{
		// A second StartLoad during a run is ignored, so entries pushed meanwhile wait for the
		// next run.
		if (isLoading)
		{
			return;
		}
		totalCount = resList.Count;
		sucCount = 0;
		totalProgress = 0;
		isLoading = true;
		Global.TaskManager.OnUpdate += Update;

		this.callback = cb;
		this.progress = progrss;
		LoadNext();
	}

	private void LoadNext()
	{
		if (null != crtLoader)
		{
			crtLoader.Dispose();
			crtLoader = null;
		}
		// With nothing queued, the callback fires at once with 0.
		if (resList.Count == 0)
		{
			Global.TaskManager.OnUpdate -= Update;
			if (null != callback)
			{
				callback.Invoke(sucCount);
			}
			if (null != progress)
			{
				progress.Invoke(1.0f);
			}
			isLoading = false;
			return;
		}

		var path = resList[0];
		var md5 = resMD5[0];
		resList.RemoveAt(0);
		resMD5.RemoveAt(0);
		crtLoader = new DWNResourceLoader(path, md5);
	}

	private void Update()
	{
		if (crtLoader.IsDone())
		{
			if (string.IsNullOrEmpty(crtLoader.GetErrorMsg()))
			{
				sucCount++;
			}
			// Failed loads also count here, so progress measures attempts, not successes.
			totalProgress += 1;
			LoadNext();
		}
		if (Time.frameCount % 5 == 0 && null != progress)
		{
			// Reported only every fifth frame; e.g. with 3 files and 1 finished, this passes 1/3 ≈
			// 0.33.
			progress(totalProgress / totalCount);
		}
	}
}
