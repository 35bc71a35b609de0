/*
 * Downloads one resource from the resource server, where it is addressed by its MD5, into a tmp
 * file named by that MD5. It checks the file's MD5, then either moves the file to
 * localDir/resourceName under the runtime resource path or, with autoCopy off, leaves it in tmp
 * for MultiplyRemoteResourceDownloadTask to place. Start runs the Download coroutine on
 * Global.TaskManager. Every outcome goes through TaskEnd, which reports progress 1, calls
 * endCallBack and sets isDone, the flag RemoteResourceManager.Update polls to free a download
 * slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

class DownloadRemoteResourceTask
{
    public string resourceName;
    /// <summary>
    /// Named by the MD5 alone, so tasks with the same MD5 share one tmp file.
    /// </summary>
    private string localTmpPath;
    private string localDir;
    private string url;
    private WWW www;

    /// <summary>
    /// Set only by TaskEnd and never reset.
    /// </summary>
    public bool isDone;
    public Action<bool> endCallBack;
    public Action<float> progressHandler;


    public string expectMD5;
    public bool autoCopy = true;



    public DownloadRemoteResourceTask(string resName, string localDir, string md5)
    {
        resourceName = resName;
        url = Global.resServerHost + AppPlatform.GetServerAssetBundlePath() + md5;
        this.localDir = localDir;
        this.expectMD5 = md5;

        localTmpPath = AppPlatform.GetRuntimeResPath() + "tmp/" + md5;
    }

    public void Start()
    {
        DebugConsole.Log(string.Format("[Start Download Remote Res]:{0}", url));

        // An existing tmp file with the expected checksum ends a batch part as a success at once; a
        // single download fetches again, so that its file is moved into place.
        if (File.Exists(localTmpPath) && !autoCopy && string.Equals(Util.MD5File(localTmpPath), expectMD5))
        {
            TaskEnd(true);
            return;
        }

        Global.TaskManager.StartCoroutine(Download());
    }

    private IEnumerator Download()
    {
        www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            DebugConsole.Log(string.Format("[Download Remote Res]:{0},succees", url));

            string dir = Path.GetDirectoryName(localTmpPath);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(localTmpPath, www.bytes);
            string md5 = Util.MD5File(localTmpPath);
            if (string.Equals(md5, expectMD5))
            {
                if (autoCopy)
                {
                    string localAbPath = AppPlatform.GetRuntimeResPath() + localDir + "/" + resourceName;

                    dir = Path.GetDirectoryName(localAbPath);

                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }


                    // File.Move throws if the destination exists, so an older copy is deleted
                    // first.
                    if (File.Exists(localAbPath))
                    {
                        File.Delete(localAbPath);
                    }
                    Debug.Log(localTmpPath + "----->" + localAbPath);
                    File.Move(localTmpPath, localAbPath);
                }
                TaskEnd(true);
            }
            else
            {
                DebugConsole.Log(string.Format("[Download Remote Res]:{0},md5 not match!!!", url));
                File.Delete(localTmpPath);
                TaskEnd(false);
            }
        }
        else
        {
            DebugConsole.Log(string.Format("[Download Remote Res]:{0},error,msg:{1}", url, www.error));
            TaskEnd(false);
        }


        // Runs after TaskEnd on each download outcome and drops the callback reference.
        www.Dispose();
        endCallBack = null;
    }


    /// <summary>
    /// Progress is reported as 1 even on failure, and endCallBack runs before isDone is set, so
    /// during the callback the manager still counts the task as downloading.
    /// </summary>
    private void TaskEnd(bool suc)
    {
        if (progressHandler != null)
        {
            progressHandler(1);
        }

        if (endCallBack != null)
        {
            endCallBack(suc);
        }
        isDone = true;
    }
}
