// Stand-in for ToLua's LuaClient component (ToLua not available here).
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Makes the main Lua state in Awake: standard libraries, print to Debug.Log, every wrap bound
/// (LuaBinder), DelegateFactory set up, then Main.lua (through LuaFileUtils) and its global Main().
/// The state lives until the component is destroyed.
/// </summary>
public class LuaClient : MonoBehaviour
{
    public static LuaClient Instance
    {
        get;
        protected set;
    }

    protected LuaState luaState = null;

    protected virtual void Awake()
    {
        Instance = this;
        luaState = new LuaState();
        LuaBinder.Bind(luaState);
        DelegateFactory.Init();
        StartMain();
    }

    protected virtual void StartMain()
    {
        try
        {
            luaState.DoFile("Main.lua");
        }
        catch (LuaException e)
        {
            Debug.LogError("LuaException: " + e.Message);
            return;
        }
        LuaFunction main = luaState.GetFunction("Main", true);
        if (main != null)
        {
            main.Call();
            main.Dispose();
        }
    }

    public static LuaState GetMainState()
    {
        LuaClient client = Instance;
        if (ReferenceEquals(client, null))
        {
            return null;
        }
        return client.luaState;
    }

    protected virtual void OnDestroy()
    {
        if (ReferenceEquals(Instance, this))
        {
            Instance = null;
        }
        if (luaState != null)
        {
            luaState.Dispose();
            luaState = null;
        }
    }
}
