/*
 * Turns incoming named calls into calls on Lua functions under LuaBridge in the main Lua state.
 * Each handler logs, gets the function, calls it with the handler's argument if there is one, and
 * then disposes the function reference. When there is no main Lua state, the call is dropped.
 * SelectiveCompletion instead passes its path to ScreenShoot.
 */
using UnityEngine;
using LuaInterface;


public class NativeListener : MonoBehaviour {

    private static NativeListener _instance;

    void Start()
    {
        _instance = this;
        // Keeps this object alive across scene loads, so the handlers can still be reached after
        // the scene changes.
        DontDestroyOnLoad(this);
    }


    void shareSuccess(string platform)
    {
        DebugConsole.Log("share success!");
        LuaState lua = LuaClient.GetMainState();
        if (lua != null) {
            LuaFunction func = lua.GetFunction("LuaBridge.OnShareSuccees", true);
            func.Call(platform);
            // Releases the Lua function reference after each call, so every call looks the
            // function up again.
            func.Dispose();
            func = null;
        }
    }

    void StartRecordVideo()
    {
        DebugConsole.Log("StartRecordVideo !");
        LuaState lua = LuaClient.GetMainState();
        if (lua != null)
        {
            LuaFunction func = lua.GetFunction("LuaBridge.StartRecordVideo", true);
            func.Call();
            func.Dispose();
            func = null;
        }
    }

    void StopRecordVideo(string time)
    {
        DebugConsole.Log("StopRecordVideo !");
        LuaState lua = LuaClient.GetMainState();
        if (lua != null)
        {
            LuaFunction func = lua.GetFunction("LuaBridge.StopRecordVideo", true);
            func.Call(time);
            func.Dispose();
            func = null;
        }
    }

    void TakePictures()
    {
        DebugConsole.Log("TakePictures!");
        LuaState lua = LuaClient.GetMainState();
        if (lua != null)
        {
            LuaFunction func = lua.GetFunction("LuaBridge.TakePictures", true);
            func.Call();
            func.Dispose();
            func = null;
        }
    }

    void BackToKumamonInfo()
    {
        DebugConsole.LogError("BackToKumamonInfo !");
        LuaState lua = LuaClient.GetMainState();
        if (lua != null)
        {
            LuaFunction func = lua.GetFunction("LuaBridge.BackToKumamonInfo", true);
            func.Call();
            func.Dispose();
            func = null;
        }
    }

    void SelectiveCompletion(string path)
    {
        // The path goes straight to the screenshot loader and does not pass through Lua.
        ScreenShoot.instance.LoadTexture(path);
        DebugConsole.Log("Receive Path!");
    }
}
