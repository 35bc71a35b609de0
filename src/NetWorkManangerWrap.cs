/*
 * Each wrapper reads the manager from argument 1 and reads its other arguments by position. It
 * calls the matching NetWorkMananger method, pushes any result and returns the number of values
 * pushed. Argument counts include the manager itself, so a call with one value too few or too many
 * fails CheckArgsCount. Exceptions from the checks or from the manager become Lua errors through
 * toluaL_exception. Instance and IsSessionFresh are registered as variables, so Lua reads and
 * writes them through the get_ and set_ functions rather than calling them.
 */
using LuaInterface;
using System;

/// <summary>
/// Binds NetWorkMananger's Lua-facing members (those not marked NoToLua); scripts reach them through
/// NetWorkMananger.Instance and call with a colon so the manager arrives as argument 1.
/// </summary>
public class NetWorkManangerWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(NetWorkMananger), typeof(System.Object), null);
        L.RegFunction("JudgeRuntimePlatformIsIOS", new LuaCSFunction(JudgeRuntimePlatformIsIOS));
        L.RegFunction("GetMachineID", new LuaCSFunction(GetMachineID));
        L.RegFunction("SetGuideMsg", new LuaCSFunction(SetGuideMsg));
        L.RegFunction("GetGuideMsg", new LuaCSFunction(GetGuideMsg));
        L.RegFunction("NetWorkAvailable", new LuaCSFunction(NetWorkAvailable));
        L.RegFunction("GetLastSelectFairyID", new LuaCSFunction(GetLastSelectFairyID));
        L.RegFunction("SetHttpHost", new LuaCSFunction(SetHttpHost));
        L.RegFunction("SendHttpRequest", new LuaCSFunction(SendHttpRequest));
        L.RegFunction("VerifySession", new LuaCSFunction(VerifySession));
        L.RegFunction("InitEnv", new LuaCSFunction(InitEnv));
        L.RegFunction("GetCookie", new LuaCSFunction(GetCookie));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        // A null setter leaves Instance read-only from Lua, while IsSessionFresh gets both a
        // getter and a setter.
        L.RegVar("Instance", new LuaCSFunction(get_Instance), null);
        L.RegVar("IsSessionFresh", new LuaCSFunction(get_IsSessionFresh), new LuaCSFunction(set_IsSessionFresh));
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int JudgeRuntimePlatformIsIOS(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            // CheckObject raises an error when argument 1 is not a NetWorkMananger.
            NetWorkMananger obj = (NetWorkMananger)ToLua.CheckObject(L, 1, typeof(NetWorkMananger));
            int o = obj.JudgeRuntimePlatformIsIOS();
            // The result goes to Lua as an integer, not a boolean. Since 0 is truthy in Lua,
            // scripts must compare it with a number rather than test it directly.
            LuaDLL.lua_pushinteger(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetMachineID(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            NetWorkMananger obj = (NetWorkMananger)ToLua.CheckObject(L, 1, typeof(NetWorkMananger));
            string o = obj.GetMachineID();
            LuaDLL.lua_pushstring(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int SetGuideMsg(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            NetWorkMananger obj = (NetWorkMananger)ToLua.CheckObject(L, 1, typeof(NetWorkMananger));
            // Lua numbers arrive as double, and the cast truncates toward zero, so 2.7 becomes 2
            // and -2.7 becomes -2.
            int msg = (int)LuaDLL.luaL_checknumber(L, 2);
            obj.SetGuideMsg(msg);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetGuideMsg(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            NetWorkMananger obj = (NetWorkMananger)ToLua.CheckObject(L, 1, typeof(NetWorkMananger));
            int o = obj.GetGuideMsg();
            LuaDLL.lua_pushinteger(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int NetWorkAvailable(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            NetWorkMananger obj = (NetWorkMananger)ToLua.CheckObject(L, 1, typeof(NetWorkMananger));
            bool o = obj.NetWorkAvailable();
            // This result is pushed as a real Lua boolean, unlike JudgeRuntimePlatformIsIOS above.
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetLastSelectFairyID(IntPtr L)
    {
        try
        {
            // Two values are expected: the manager and the uid string.
            ToLua.CheckArgsCount(L, 2);
            NetWorkMananger obj = (NetWorkMananger)ToLua.CheckObject(L, 1, typeof(NetWorkMananger));
            string uid = ToLua.CheckString(L, 2);
            int o = obj.GetLastSelectFairyID(uid);
            LuaDLL.lua_pushinteger(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int SetHttpHost(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            NetWorkMananger obj = (NetWorkMananger)ToLua.CheckObject(L, 1, typeof(NetWorkMananger));
            string host = ToLua.CheckString(L, 2);
            obj.SetHttpHost(host);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int SendHttpRequest(IntPtr L)
    {
        try
        {
            // The answer comes back through NetWork.OnHttpSuccees / NetWork.OnHttpFail.
            ToLua.CheckArgsCount(L, 4);
            NetWorkMananger obj = (NetWorkMananger)ToLua.CheckObject(L, 1, typeof(NetWorkMananger));
            string api = ToLua.CheckString(L, 2);
            string method = ToLua.CheckString(L, 3);
            string body = ToLua.CheckString(L, 4);
            // The three strings go to the manager unchanged. An empty body is still a string and
            // passes the check.
            obj.SendHttpRequest(api, method, body);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int VerifySession(IntPtr L)
    {
        try
        {
            // addLock is optional, so self and the callback may be followed by a boolean.
            int count = LuaDLL.lua_type(L, 3) == LuaTypes.LUA_TNONE ? 2 : 3;
            // For example, obj:VerifySession(cb) leaves slot 3 empty, so count is 2 and the
            // one-argument overload runs. obj:VerifySession(cb, true) gives 3. An explicit nil
            // third argument has type nil, not none, so it also gives 3 and goes on to
            // luaL_checkboolean. Four or more values fail the count check.
            ToLua.CheckArgsCount(L, count);
            NetWorkMananger obj = (NetWorkMananger)ToLua.CheckObject(L, 1, typeof(NetWorkMananger));
            Action<bool> callback = DelegateFactory.CheckDelegate<Action<bool>>(L, 2);

            if (count == 3)
            {
                bool addLock = LuaDLL.luaL_checkboolean(L, 3);
                obj.VerifySession(callback, addLock);
            }
            else
            {
                obj.VerifySession(callback);
            }
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int InitEnv(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            NetWorkMananger obj = (NetWorkMananger)ToLua.CheckObject(L, 1, typeof(NetWorkMananger));
            // Action takes no parameters, so the Lua function is invoked with no arguments.
            Action cb = DelegateFactory.CheckDelegate<Action>(L, 2);

            obj.InitEnv(cb);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetCookie(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            NetWorkMananger obj = (NetWorkMananger)ToLua.CheckObject(L, 1, typeof(NetWorkMananger));
            string o = obj.GetCookie();
            LuaDLL.lua_pushstring(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_Instance(IntPtr L)
    {
        try
        {
            // There is no argument check here. The getter ignores the stack and pushes whatever
            // Instance holds.
            ToLua.PushObject(L, NetWorkMananger.Instance);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_IsSessionFresh(IntPtr L)
    {
        object o = null;

        try
        {
            // ToObject is used rather than CheckObject. A nil self leaves o null, the cast still
            // succeeds, and reading IsSessionFresh then throws. The catch reports that as indexing
            // a nil value.
            o = ToLua.ToObject(L, 1);
            NetWorkMananger obj = (NetWorkMananger)o;
            bool ret = obj.IsSessionFresh;
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            // When o is not null, the exception's own message is used instead.
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index IsSessionFresh on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_IsSessionFresh(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            NetWorkMananger obj = (NetWorkMananger)o;
            // The boolean is checked after self is read. A non-boolean value therefore fails with
            // the exception's own message, because o is already set.
            bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
            obj.IsSessionFresh = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index IsSessionFresh on a nil value" : e.Message);
        }
    }
}
