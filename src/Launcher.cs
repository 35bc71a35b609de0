/*
 * Runs a fixed sequence of startup tasks one at a time, then hands control on. Launch queues the
 * tasks and starts the first. Update polls the current task each frame: it moves to the next task
 * on success and stops the whole chain on the first failure. When the queue is empty, LaunchEnd
 * hides the loading layer, logs runtime paths, initialises Vuforia and raises OnLaunchEnd from
 * that callback, then destroys the launcher object.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using com.melbevex.framework;
using LuaInterface;
using DG.Tweening;

public class Launcher : MonoBehaviour
{
    /// <summary>
    /// Raised from the Vuforia init callback in LaunchEnd, not directly when the task queue runs
    /// out.
    /// </summary>
    public event System.Action OnLaunchEnd;
    private List<ILaunchTask> tasks;
    private ILaunchTask crtTask;
    /// <summary>
    /// Cleared on the first failed task; because of this flag, Update ignores the crtTask that is
    /// still set afterwards.
    /// </summary>
    private bool isRuning;
    void Awake()
    {
        
    }

    public void Launch()
    {
        // Order matters: tasks run strictly in list order, and each starts only after the previous
        // one reports success.
        tasks = new List<ILaunchTask>();
        tasks.Add(new InitEnvironmentTask());
        tasks.Add(new UnpackageTask());
        tasks.Add(new VersionUpdateTask());
        tasks.Add(new InitConfigTask());
        tasks.Add(new InitLuaClientTask());
        isRuning = true;
        StartNextTask();
    }

    void StartNextTask()
    {
        if (crtTask != null)
        {
            // Dispose the finished task before the next one starts, so only one task is alive at a
            // time.
            crtTask.Dispose();
            crtTask = null;
        }

        if (tasks.Count == 0)
        {
            //进入逻辑层
            LaunchEnd();
            return;
        }

        crtTask = tasks[0];
        tasks.RemoveAt(0);
        crtTask.StartTask();
    }

    void Update()
    {
        // Nothing happens before Launch or after the queue has ended, since crtTask is null in
        // both cases.
        if (!isRuning || crtTask == null) return;

        if (crtTask.IsDone())
        {
            if (crtTask.IsSucceed())
            {
                StartNextTask();
            }
            else
            {
                OnTaskError(crtTask.GetErrorCode());
                crtTask.Dispose();
                isRuning = false;
            }
        }
    }

    void OnTaskError(int code)
    {
        
    }

    void LaunchEnd()
    {
        

        Debug.Log("Launcher End!!!!");

        LoadingLayer.Hide();

        Startup();

        NativeBridge.InitVuforia(
            (int res) =>
            {
                NativeBridge.DisableVuforia();
                OnLaunchEnd();
            }
        );

        GameObject.Destroy(this.gameObject);
    }

    void Startup()
    {
        DebugConsole.Log("[Framework initialize complete]");
        DebugConsole.Log("[Assetbundle prepare complete]");
        DebugConsole.Log("[StreamingAssetsPath]：" + Application.streamingAssetsPath);
        DebugConsole.Log("[RuntimeAssetsPath] :" + AppPlatform.RuntimeAssetsPath);
        DebugConsole.Log("[AssetBundleDictionaryUrl]:" + Global.AssetLoadManager.DownloadingURL);
    }

    IEnumerator StartupLua()
    {
        yield return new WaitForEndOfFrame();
        NativeBridge.DisableVuforia();

        LuaFileUtils.Instance.beZip = true;
        byte[] codeBytes = FileUtil.ReadFileWithByte(AppPlatform.GetRuntimePackagePath() + "Code/lua.unity3d");
        AssetBundle ab = AssetBundle.LoadFromMemory(codeBytes);

        LuaFileUtils.Instance.AddSearchBundle("lua", ab);

        Global.MainTick.gameObject.AddComponent<NativeListener>();

        Global.MainTick.gameObject.AddComponent<LuaClient>();

        UnityEngine.Object.Destroy(this.gameObject);
    }
}
