/*
 * Runs remote downloads from a MonoBehaviour singleton added to Global.MainTick's GameObject.
 * GetRemoteConfig fetches a text file and passes its contents, or null on error, to the callback.
 * The two download methods only queue a DownloadRemoteResourceTask and differ only in autoCopy.
 * Update then drops tasks whose isDone is set and starts waiting ones in queue order, so that at
 * most MAX_DOWNLOAD_NUM run at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class RemoteResourceManager : MonoBehaviour
{
    private static RemoteResourceManager _instance;

    private const int MAX_DOWNLOAD_NUM = 2;

    private List<DownloadRemoteResourceTask> downloadingQueue = new List<DownloadRemoteResourceTask>();
    private List<DownloadRemoteResourceTask> watingQueue = new List<DownloadRemoteResourceTask>();
    /// <summary>
    /// Buffer for finished tasks, so downloadingQueue is not changed while it is being looped over.
    /// </summary>
    private List<DownloadRemoteResourceTask> temp = new List<DownloadRemoteResourceTask>();

    private Dictionary<int, string> appDictName = new Dictionary<int, string>();

    public RemoteResourceManager()
    {
    }

    public static RemoteResourceManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Global.MainTick.gameObject.AddComponent<RemoteResourceManager>();
            }
            return _instance;
        }
    }


    public void InitRemoteConfig(string url, Action<string> callback)
    {
        StartCoroutine(GetRemoteConfig(url, callback));
    }

    private IEnumerator GetRemoteConfig(string url, Action<string> callback)
    {
        // The url argument is a path relative to the server's asset bundle folder.
        url = string.Format("{0}{1}{2}", Global.resServerHost, AppPlatform.GetServerAssetBundlePath(), url);

        DebugConsole.Log(string.Format("[Start Download Remote Res Config]:{0}", url));
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            DebugConsole.Log(string.Format("[Download Remote Res Config]:{0},succees", url));
            callback(www.text);
        }
        else
        {
            DebugConsole.Log(string.Format("[Download Remote Res Config]:{0},error,msg:{1}", url, www.error));
            callback(null);
        }

        www.Dispose();
    }


    public void DownloadRemoteResource(string resName, string localDir, string md5, Action<bool> callback, Action<float> progress)
    {
        DownloadRemoteResourceTask task = new DownloadRemoteResourceTask(resName, localDir, md5);
        task.endCallBack = callback;
        task.progressHandler = progress;
        // The task starts on a later Update, not here.
        watingQueue.Add(task);
    }

    public void DownloadRemoteResourceToTmp(string resName, string localDir, string md5, Action<bool> callback, Action<float> progress)
    {
        DownloadRemoteResourceTask task = new DownloadRemoteResourceTask(resName, localDir, md5);
        task.endCallBack = callback;
        task.progressHandler = progress;
        // The checked file stays in tmp for the caller to place.
        task.autoCopy = false;
        watingQueue.Add(task);
    }

    private void Update()
    {
        if (downloadingQueue.Count == 0 && watingQueue.Count == 0)
        {
            return;
        }

        for (int i = 0; i < downloadingQueue.Count; i++)
        {
            if (downloadingQueue[i].isDone)
            {
                temp.Add(downloadingQueue[i]);
            }
        }

        for (int i = 0; i < temp.Count; i++)
        {
            downloadingQueue.Remove(temp[i]);
        }

        temp.Clear();

        if (downloadingQueue.Count >= MAX_DOWNLOAD_NUM)
        {
            return;
        }

        if (watingQueue.Count == 0)
        {
            return;
        }

        // With one task running and three waiting, needStart is 1 and two stay queued.
        int needStart = MAX_DOWNLOAD_NUM - downloadingQueue.Count;


        DownloadRemoteResourceTask task = null;
        for (int i = 0; i < needStart; i++)
        {
            if (watingQueue.Count == 0)
            {
                break;
            }
            task = watingQueue[0];
            watingQueue.RemoveAt(0);
            downloadingQueue.Add(task);
            // Start can end the task at once, when a matching tmp file exists for a tmp-only task;
            // it is then removed on the next Update.
            task.Start();
        }

    }
}
