/*
 * Prepares the app at startup. It initialises the platform, sets sleep, frame-rate and vsync
 * settings, registers managers, creates the gesture object and the runtime folder, then builds a
 * persistent UIRoot with a font bundle and template prefabs. StartTask runs InitConfig before
 * InitUIRoot, and InitUIRoot ends the task. The TaskEnd override then shows the loading layer with
 * an initialising tip. All of this runs synchronously inside StartTask.
 */
using UnityEngine;

namespace com.melbevex.framework
{
    public class InitEnvironmentTask:BaseLaunchTask,ILaunchTask
    {
        public InitEnvironmentTask()
        {
        }
        public override void StartTask()
        {
            AppPlatform.Initialize();
            ConfigFile file = Global.ServerConfig;
            InitConfig();
            InitUIRoot();
        }

        private void InitUIRoot()
        {

            string uirootname = "UIRoot";

            // An existing UIRoot in the scene is reused; the Resources prefab is instantiated only
            // when none is found, and the clone is renamed so it has no "(Clone)" suffix.
            GameObject uiroot = GameObject.Find(uirootname);

            if (uiroot == null)
            {
                GameObject prefab = Resources.Load<GameObject>(uirootname);
                prefab.name = uirootname;
                uiroot = GameObject.Instantiate(prefab);
                uiroot.name = uirootname;
            }

            uiroot.transform.Reset();

            // Kept across scene loads so later scenes share this UI root and its templates.
            GameObject.DontDestroyOnLoad(uiroot);


            /*-------------------------------- 加载字体-----------------------------------*/

            AssetBundle bundle = AssetBundle.LoadFromFile(AppPlatform.GetPackagePath() + "msyh");
            Global.AssetLoadManager.SetFontAssetBundle("msyh", bundle);

            /*------------------------------- 加载模板预设----------------------------------*/

            AssetBundle template = AssetBundle.LoadFromFile(AppPlatform.GetPackagePath() + "ui/template");
            template.LoadAllAssets();

            // Each template prefab is instantiated under MessageCanvas/Templates; only the one
            // named DialogBoxTemplate also gets a DialogBox component, which is registered under
            // that name.
            GameObject[] prefabs = template.LoadAllAssets<GameObject>();

            Transform parent = uiroot.transform.Find("MessageCanvas/Templates");

            GameObject temp = null;

            for (int i = 0; i < prefabs.Length; i++)
            {
                temp = GameObject.Instantiate(prefabs[i], parent);
                if (prefabs[i].name == "DialogBoxTemplate")
                {
                    DialogBox dialog = temp.AddComponent<DialogBox>();
                    DialogBox.Templates.AddTemplate("DialogBoxTemplate", dialog, true);
                }
            }
            TaskEnd();
        }

        protected override void TaskEnd()
        {
          
            base.TaskEnd();
             // Runs after the base call, so the task is already marked done when the loading layer
             // appears.
             LoadingLayer.Show();
             LoadingLayer.SetProgressbarTips("正在初始化");
            
        }


        private void InitConfig()
        {
            #region 初始化框架
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Application.targetFrameRate = Global.FrameRate;
            QualitySettings.vSyncCount = Global.VSyncCount;

           
            // Managers are registered under string keys; the location manager's key is spelled
            // "Loaction" exactly as written.
            TSingleton<ManagerCollect>.Instance.AddManager<TaskManager>("TaskManager");
            TSingleton<ManagerCollect>.Instance.AddManager<AssetLoadManager>("AssetLoadManager");
            TSingleton<ManagerCollect>.Instance.AddManager<SoundManager>("SoundManager");
            TSingleton<ManagerCollect>.Instance.AddManager<GPSLocationManager>("Loaction");

            GameObject comObject = (GameObject)Resources.Load("FingerGestures");
            GameObject com = GameObject.Instantiate(comObject);
            com.name = "FingerGestures";
            Global.GestureManager = com.GetComponent<GestureManager>();
            Global.GestureManager.CanRecognize = false;

            FileUtil.CreateFolder(AppPlatform.RuntimeAssetsPath);
            #endregion

        }



    }
}
