using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.melbevex.framework
{
    /// <summary>
    /// 版本更新任务: brings the runtime package up to the server's version.
    ///
    /// Server files, under Global.resServerHost + AppPlatform.GetPackageName() + "/":
    /// - Global.PackageVersionFileName ("version.txt"): the version, three dot-separated numbers.
    /// - Global.PackageCheckListFileName ("checklist.txt"): the package's files, one a line as
    ///   "relative/path|md5" (the shipped check list's format, with the file's MD5 as the second
    ///   field).
    /// - each file by its MD5 name, at Global.resServerHost + AppPlatform.GetServerAssetBundlePath()
    ///   + md5, where DownloadRemoteResourceTask fetches remote resources from.
    ///
    /// When the server's version is newer than Global.clientVersion, every listed file whose
    /// runtime copy is missing or has another MD5 is downloaded into tmp/ of the runtime resource
    /// folder; once all are there they are moved into the runtime package, then the new version
    /// file is written and Global.clientVersion set. Otherwise the task ends at once.
    /// DownloadRemoteResourceTask and MultiplyRemoteResourceDownloadTask are not used here: they
    /// report a failed download and a wrong MD5 alike, and move files into the resource folder, not
    /// the package.
    /// </summary>
    public class VersionUpdateTask : BaseLaunchTask
    {
        private class UpdateFile
        {
            public string path;
            public string md5;
        }

        public override void StartTask()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                TaskError(LaunchErrorCode.UPDATE_NETWORK_UNAVAILABLE, "network unavailable");
                return;
            }
            Global.TaskManager.StartCoroutine(CheckVersion());
        }

        private static string ServerPackageUrl()
        {
            return Global.resServerHost + AppPlatform.GetPackageName() + "/";
        }

        IEnumerator CheckVersion()
        {
            ShowTaskProgressContent("正在检查更新");

            string url = ServerPackageUrl() + Global.PackageVersionFileName;
            WWW www = new WWW(url);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                TaskError(LaunchErrorCode.UPDATE_GET_VERSION_INFO_ERROR, url + " " + www.error);
                yield break;
            }

            string serverVersion = www.text.Trim();
            www.Dispose();
            int[] server = ParseVersion(serverVersion);
            if (server == null)
            {
                TaskError(LaunchErrorCode.UPDATE_GET_VERSION_INFO_ERROR, "bad version: " + serverVersion);
                yield break;
            }

            DebugConsole.Log(string.Format("[Version] client:{0}, server:{1}", Global.clientVersion, serverVersion));

            if (!IsNewer(server, ParseVersion(Global.clientVersion)))
            {
                TaskEnd();
                yield break;
            }

            Global.TaskManager.StartCoroutine(DownloadUpdate(serverVersion));
        }

        IEnumerator DownloadUpdate(string serverVersion)
        {
            ShowTaskProgressContent("正在获取更新列表");

            string url = ServerPackageUrl() + Global.PackageCheckListFileName;
            WWW www = new WWW(url);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                TaskError(LaunchErrorCode.UPDATE_GET_ASSET_VERSION_ERROR, url + " " + www.error);
                yield break;
            }

            string listText = www.text;
            www.Dispose();

            List<UpdateFile> files = new List<UpdateFile>();
            HashSet<string> names = new HashSet<string>();
            foreach (string raw in listText.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                string[] fields = line.Split('|');
                if (fields.Length < 2 || fields[0].Trim().Length == 0 || fields[1].Trim().Length == 0)
                {
                    TaskError(LaunchErrorCode.UPDATE_ASSET_CONFIG_ERROR, "bad line: " + line);
                    yield break;
                }
                UpdateFile file = new UpdateFile();
                file.path = fields[0].Trim();
                file.md5 = fields[1].Trim().ToLower();
                if (!names.Add(file.path))
                {
                    TaskError(LaunchErrorCode.UPDATE_ASSET_FILE_REPEAT, file.path);
                    yield break;
                }
                // Files whose runtime copy already matches are kept.
                string local = AppPlatform.GetRuntimePackagePath() + file.path;
                if (!File.Exists(local) || Util.MD5File(local) != file.md5)
                {
                    files.Add(file);
                }
            }

            string tmpDir = AppPlatform.GetRuntimeResPath() + "tmp/";
            progress = 0;
            for (int i = 0; i < files.Count; i++)
            {
                UpdateFile file = files[i];
                ShowTaskProgressContent(string.Format("正在下载更新 {0}/{1}", i + 1, files.Count));

                url = Global.resServerHost + AppPlatform.GetServerAssetBundlePath() + file.md5;
                DebugConsole.Log("[Version] download " + file.path + " from " + url);
                www = new WWW(url);
                yield return www;

                if (!string.IsNullOrEmpty(www.error))
                {
                    TaskError(LaunchErrorCode.UPDATE_ASSET_DOWNLOAD_ERROR, url + " " + www.error);
                    yield break;
                }
                byte[] bytes = www.bytes;
                www.Dispose();

                if (Util.MD5File(bytes) != file.md5)
                {
                    TaskError(LaunchErrorCode.UPDATE_ASSET_MD5_ERROR, file.path);
                    yield break;
                }

                try
                {
                    FileUtil.CreateFolder(tmpDir);
                    File.WriteAllBytes(tmpDir + file.md5, bytes);
                }
                catch (Exception e)
                {
                    TaskError(LaunchErrorCode.UPDATE_ASSET_WRITE_ERROR, file.path + " " + e.Message);
                    yield break;
                }

                progress = (int)Mathf.Clamp((i + 1) * 100f / files.Count, 0, 100);
                LoadingLayer.SetProgressbarValue(progress);
            }

            // Every file is downloaded before any is moved, so a failed download leaves the
            // runtime package as it was.
            try
            {
                foreach (UpdateFile file in files)
                {
                    string dest = AppPlatform.GetRuntimePackagePath() + file.path;
                    FileUtil.CreateFolder(Path.GetDirectoryName(dest));
                    if (File.Exists(dest))
                    {
                        File.Delete(dest);
                    }
                    // Two listed files with the same content share one tmp file, so it is copied
                    // here and removed after all moves.
                    File.Copy(tmpDir + file.md5, dest);
                }
                foreach (UpdateFile file in files)
                {
                    if (File.Exists(tmpDir + file.md5))
                    {
                        File.Delete(tmpDir + file.md5);
                    }
                }
            }
            catch (Exception e)
            {
                TaskError(LaunchErrorCode.UPDATE_ASSET_COPY_ERROR, e.Message);
                yield break;
            }

            try
            {
                File.WriteAllText(AppPlatform.GetRuntimePackagePath() + Global.PackageVersionFileName, serverVersion);
            }
            catch (Exception e)
            {
                TaskError(LaunchErrorCode.UPDATE_ASSET_WRITE_ERROR, e.Message);
                yield break;
            }

            Global.clientVersion = serverVersion;
            progress = 100;
            LoadingLayer.SetProgressbarValue(progress);
            ShowTaskProgressContent("更新完成");
            TaskEnd();
        }

        /// <summary>
        /// The numbers of "a.b.c", or null when it is not three numbers.
        /// </summary>
        private static int[] ParseVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return null;
            }
            string[] parts = version.Trim().Split('.');
            if (parts.Length != 3)
            {
                return null;
            }
            int[] numbers = new int[3];
            for (int i = 0; i < 3; i++)
            {
                if (!int.TryParse(parts[i], out numbers[i]))
                {
                    return null;
                }
            }
            return numbers;
        }

        /// <summary>
        /// True when server is a later version than client; any version is newer than none.
        /// </summary>
        private static bool IsNewer(int[] server, int[] client)
        {
            if (client == null)
            {
                return true;
            }
            for (int i = 0; i < 3; i++)
            {
                if (server[i] != client[i])
                {
                    return server[i] > client[i];
                }
            }
            return false;
        }
    }
}
