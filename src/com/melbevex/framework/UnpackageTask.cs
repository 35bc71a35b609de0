/*
 * Copies packaged resources into the runtime package directory when needed and records the client
 * version. Check decides whether to extract: with no installed version file it extracts; with one,
 * non-mobile platforms keep the install, while mobile reads the bundled version and compares.
 * UnPack copies the check list first, then every file it names, updating the progress bar per
 * file. Both paths finish in SetClientVersion, which reads the installed version file and ends the
 * task; read or missing-file failures end it through TaskError instead.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using System.Collections;

namespace com.melbevex.framework
{
    /// <summary>
    /// 解压文件任务
    /// </summary>
    public class UnpackageTask : BaseLaunchTask
    {
        #region Methods

        public override void StartTask()
        {
            Global.TaskManager.StartCoroutine(Check());
        }

        IEnumerator Check()
        {
            // Defaults to extracting; only an existing installed version file and runtime
            // directory can turn this off.
            bool needExtracted = true;

            if (File.Exists(AppPlatform.GetRuntimePackagePath() + Global.PackageVersionFileName) && Directory.Exists(AppPlatform.GetRuntimePackagePath()))
            {
                needExtracted = false;
                // Off mobile, an existing install is kept without comparing versions.
                if (Application.isMobilePlatform)
                {
                    string versionStr = null;
                    string pkgMainVersion = string.Empty;
                    string pkgMinorVersion = string.Empty;
                    string pkgLastVersion = string.Empty;
                    string path = string.Empty;

                    WWW www = new WWW(AppPlatform.GetPackagePath() + Global.PackageVersionFileName);

                    yield return www;

                    if (!string.IsNullOrEmpty(www.error))
                    {
                        // A failed read of the bundled version file fails the task with
                        // UPCAK_ERROR and stops Check.
                        TaskError(LaunchErrorCode.UPCAK_ERROR, www.error);
                        yield break;
                    }

                    versionStr = www.text;
                    {
                        // The version text must hold at least three dot-separated parts, each
                        // numeric for the Convert.ToInt32 comparison below, or the coroutine
                        // throws here or there.
                        string[] pkgVersionSplit = versionStr.Split('.');
                        pkgMainVersion = pkgVersionSplit[0];
                        pkgMinorVersion = pkgVersionSplit[1];
                        pkgLastVersion = pkgVersionSplit[2];
                    }

                    path = AppPlatform.GetRuntimePackagePath() + Global.PackageVersionFileName;
                    Debug.Log(path);
                    if (!File.Exists(path))
                    {
                        TaskError(LaunchErrorCode.UPCAK_ERROR, string.Empty);
                        yield break;
                    }

                    string persistentMainVersion = string.Empty;
                    string persistentMinorVersion = string.Empty;
                    string persistentLastVersion = string.Empty;

                    string persistentVersionStr = File.ReadAllText(path, System.Text.Encoding.UTF8).Trim();
                    {
                        string[] persistentVersionSplit = persistentVersionStr.Split('.');
                        persistentMainVersion = persistentVersionSplit[0];
                        persistentMinorVersion = persistentVersionSplit[1];
                        persistentLastVersion = persistentVersionSplit[2];
                    }
                    
                    // Re-extract when the main part differs either way, or the bundled minor part
                    // is greater, or equal with a greater last part. Bundled 1.2.0 against installed
                    // 1.1.5 extracts; 1.2.0 against 1.2.3, or 1.0.5 against 1.1.0, keeps the installed copy.
                    if ((Convert.ToInt32(pkgMainVersion) != Convert.ToInt32(persistentMainVersion)) ||
                    (Convert.ToInt32(pkgMinorVersion) > Convert.ToInt32(persistentMinorVersion)) ||
                    (Convert.ToInt32(pkgMinorVersion) == Convert.ToInt32(persistentMinorVersion) &&
                    Convert.ToInt32(pkgLastVersion) > Convert.ToInt32(persistentLastVersion)))
                    {
                        needExtracted = true;

                        // Provisional value: SetClientVersion, called after UnPack finishes,
                        // reassigns it from the installed version file.
                        Global.clientVersion = versionStr;
                    }
                    else
                    {
                        Global.clientVersion = persistentVersionStr;
                        Debug.Log("version same!!");
                    }
                }
            }

            if (needExtracted)
            {
                // Started as a separate coroutine; Check itself ends here, and UnPack is
                // responsible for ending the task.
                Global.TaskManager.StartCoroutine(UnPack());
            }
            else
            {
                SetClientVersion();
            }
        }

        IEnumerator UnPack()
        {
            ShowTaskProgressContent("开始解包资源");

            string infile = string.Empty;
            string outfile = string.Empty;

            if (!Directory.Exists(AppPlatform.GetRuntimePackagePath()))
            {
                Directory.CreateDirectory(AppPlatform.GetRuntimePackagePath());
            }

            infile = AppPlatform.GetPackagePath() + Global.PackageCheckListFileName;
            outfile = AppPlatform.GetRuntimePackagePath() + Global.PackageCheckListFileName;

            // The check list is always replaced, even if a copy already exists.
            if (File.Exists(outfile)) File.Delete(outfile);

            // On Android the source is fetched with WWW and its bytes are written out; elsewhere a
            // plain file copy is used. The same split repeats for each listed file.
            if (AppPlatform.PlatformCurrent == Platform.Android)
            {

                WWW www = new WWW(infile);
                yield return www;
                if (www.isDone)
                {
                    if (File.Exists(outfile))
                        File.Delete(outfile);

                    File.WriteAllBytes(outfile, www.bytes);
                }
                yield return null;
            }
            else
            {
                if (File.Exists(outfile)) File.Delete(outfile);
                File.Copy(infile, outfile, true);
            }

            DebugConsole.Log("[extracting checklist]:>" + infile + "[TO]" + outfile);

            yield return new WaitForEndOfFrame();


            // Each line is one entry; only the text before the first '|' is used, as a path
            // relative to both the package and runtime directories.
            string[] files = File.ReadAllLines(outfile);

            float downloadedCount = 0;
            foreach (string file in files)
            {
                string[] rKeyValue = file.Split('|');

                infile = AppPlatform.GetPackagePath() + rKeyValue[0];
                outfile = AppPlatform.GetRuntimePackagePath() + rKeyValue[0];

                DebugConsole.Log("[extracting package]:>" + infile + "[TO]" + outfile);

                string rDirName = Path.GetDirectoryName(outfile);

                // Listed paths may sit in subfolders, so their directories are created before
                // writing.
                if (!Directory.Exists(rDirName))
                {
                    Directory.CreateDirectory(rDirName);
                }

                if (AppPlatform.PlatformCurrent == Platform.Android)
                {
                    WWW www = new WWW(infile);
                    yield return www;
                    if (www.isDone)
                    {
                        if (File.Exists(outfile))
                            File.Delete(outfile);

                        File.WriteAllBytes(outfile, www.bytes);
                    }
                    yield return 0;
                }
                else
                {
                    if (File.Exists(outfile)) File.Delete(outfile);
                    File.Copy(infile, outfile, true);
                }
                // Yielding a frame per file lets the progress bar redraw between files.
                yield return new WaitForEndOfFrame();

                downloadedCount++;
                // Percent of files copied, truncated to int: after 3 of 8 files p is 37.5 and
                // progress becomes 37. An empty check list skips the loop and leaves progress
                // untouched.
                float p = (downloadedCount / (float)files.Length) * 100f;
                p = Mathf.Clamp(p, 0, 100);
                progress = (int)p;

                LoadingLayer.SetProgressbarValue(progress);
            }

            ShowTaskProgressContent("解包资源文件完成");
            SetClientVersion();
        }

        void SetClientVersion()
        {
            string path = AppPlatform.GetRuntimePackagePath() + Global.PackageVersionFileName;
            // Reads the runtime copy of the version file rather than the bundled one, and trims
            // whitespace before storing it.
            string persistentVersionStr = File.ReadAllText(path, System.Text.Encoding.UTF8);
            Global.clientVersion = persistentVersionStr.Trim();
            // The only point where this task reports success.
            TaskEnd();
        }


        protected override void TaskEnd()
        {
            base.TaskEnd();
        }

        #endregion
    }
}
