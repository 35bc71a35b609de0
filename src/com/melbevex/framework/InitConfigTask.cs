/*
 * Points the asset loader at the runtime package path and a per-package server URL, then loads the
 * manifest; only the load callback initialises local config and ends the task, so the task stays
 * not done until the manifest has loaded.
 */
using UnityEngine;

namespace com.melbevex.framework
{
    public class InitConfigTask : BaseLaunchTask
    {
        public InitConfigTask()
        {
        }
        public override void StartTask()
        {
            base.StartTask();

            string assetname = AppPlatform.GetPackageName();
            Global.AssetLoadManager.DownloadingURL = AppPlatform.GetRuntimePackagePath();
            Global.AssetLoadManager.ResServerURL = Global.resServerHost + AppPlatform.GetPackageName() + "/";
            Global.AssetLoadManager.LoadManifest(assetname,()=>{
                ResourceManager.Instance.InitLocalConfig();
                TaskEnd();
            });
        }
    }
}
