/*
 * Downloads a batch of resources into tmp files and places them only when every part has
 * succeeded. Push records name/MD5 pairs, then Start queues each pair as a tmp-only download
 * through RemoteResourceManager. OnDownloadEnd counts results, and after the last one it either
 * moves or copies every tmp file into localDir, or leaves them all in tmp. All Push calls must
 * come before Start, since completion is judged against the list's length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
public class MultiplyRemoteResourceDownloadTask
{
    /// <summary>
    /// Index-aligned with md5List.
    /// </summary>
    private List<string> resList;
    private List<string> md5List;
    private Action<bool> callback;
    private string localDir;

    private int completeCount;
    private bool taskSuccees = true;

    private Action<float> progressHandler;
    private float progress;

    public MultiplyRemoteResourceDownloadTask(string localDir, Action<bool> callback, Action<float> progressHandler)
    {
        resList = new List<string>();
        md5List = new List<string>();
        this.localDir = localDir;
        this.callback = callback;
        this.progressHandler = progressHandler;
    }

    ~MultiplyRemoteResourceDownloadTask()
    {
        resList = null;
        callback = null;
        progressHandler = null;
    }

    public void Push(string resName, string md5)
    {
        resList.Add(resName);
        md5List.Add(md5);
    }

    public void Start()
    {
        // An empty batch succeeds at once; callback is invoked without a null check here and in
        // OnDownloadEnd.
        if (resList.Count <= 0)
        {
            if (progressHandler != null)
            {
                progressHandler(1);
            }
            callback(true);
            return;
        }
        
        for (int i = 0; i < resList.Count; i++)
        {
            RemoteResourceManager.Instance.DownloadRemoteResourceToTmp(resList[i], localDir, md5List[i], OnDownloadEnd, OnProgress);
        }
        // The reset comes before any result, because queued tasks only start in a later
        // RemoteResourceManager.Update.
        taskSuccees = true;
    }


    private void OnDownloadEnd(bool suc)
    {
        taskSuccees = taskSuccees && suc;
        completeCount++;

        // With three parts, the third result, success or not, triggers placement and the single
        // callback.
        if (completeCount >= resList.Count)
        {
            if (taskSuccees)
            {
                string tmpFile = string.Empty;
                string destFile = string.Empty;

                for (int i = 0; i < resList.Count; i++)
                {
                    tmpFile = AppPlatform.GetRuntimeResPath() + "tmp/" + md5List[i];
                    // A part without a tmp file is skipped and its destination left as it was.
                    if (!File.Exists(tmpFile))
                    {
                        continue;
                    }
                    destFile = AppPlatform.GetRuntimeResPath() + localDir + "/" + resList[i];
                    string dir = Path.GetDirectoryName(destFile);

                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    if (File.Exists(destFile))
                    {
                        File.Delete(destFile);
                    }
                    // A later part with the same content needs the tmp file too, so it gets a copy.
                    if (md5List.IndexOf(md5List[i], i + 1) >= 0)
                    {
                        // For MD5s [a, b, a], index 0 is copied and index 2, the last a, is moved.
                        File.Copy(tmpFile, destFile);
                    }
                    else
                    {
                        File.Move(tmpFile, destFile);
                    }
                }
            }

            callback(taskSuccees);
        }
    }

    private void OnProgress(float p)
    {
        // Each part reports only 1, from its TaskEnd, so with four parts two finished give a sum
        // of 2 and the handler gets 0.5; Progress returns the raw sum.
        progress += p;
        if (progressHandler != null)
        {
            progressHandler(progress / resList.Count);
        }
    }

    public float Progress
    {
        get { return progress; }
    }
}
