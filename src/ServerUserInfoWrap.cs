/*
 * Register declares ServerUserInfo as a Lua class deriving from System.Object and binds seven
 * method callbacks plus an Instance property with no setter. Each method callback follows the same
 * path: check the argument count, take the ServerUserInfo from stack index 1, read string or
 * boolean arguments from the following slots, call the method, and push a string result when there
 * is one. CleanKey alone accepts two argument counts, so that it can reach either of its
 * overloads. Any exception becomes a Lua error through toluaL_exception.
 */
using LuaInterface;
using System;

/// <summary>
/// Binds ServerUserInfo's Lua-facing members (FormJson is NoToLua); scripts reach them through
/// ServerUserInfo.Instance and call with a colon.
/// </summary>
public class ServerUserInfoWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(ServerUserInfo), typeof(System.Object), null);
        L.RegFunction("FromJson", new LuaCSFunction(FromJson));
        L.RegFunction("GetVal", new LuaCSFunction(GetVal));
        L.RegFunction("CleanKey", new LuaCSFunction(CleanKey));
        L.RegFunction("SetWorkNo", new LuaCSFunction(SetWorkNo));
        L.RegFunction("GetWorkNo", new LuaCSFunction(GetWorkNo));
        L.RegFunction("SetPrefs", new LuaCSFunction(SetPrefs));
        L.RegFunction("GetPrefs", new LuaCSFunction(GetPrefs));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        // Instance has a getter only, so scripts write ServerUserInfo.Instance:GetVal(key) and
        // cannot assign Instance.
        L.RegVar("Instance", new LuaCSFunction(get_Instance), null);
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int FromJson(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            ServerUserInfo obj = (ServerUserInfo)ToLua.CheckObject(L, 1, typeof(ServerUserInfo));
            string json = ToLua.CheckString(L, 2);
            // The JSON string is handed to FromJson as it is, and nothing is returned to Lua.
            obj.FromJson(json);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetVal(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            ServerUserInfo obj = (ServerUserInfo)ToLua.CheckObject(L, 1, typeof(ServerUserInfo));
            string key = ToLua.CheckString(L, 2);
            // GetVal's value for the key is pushed as the one result.
            string o = obj.GetVal(key);
            LuaDLL.lua_pushstring(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int CleanKey(IntPtr L)
    {
        try
        {
            // saveNow is optional, so self and the key may be followed by a boolean.
            int count = LuaDLL.lua_type(L, 3) == LuaTypes.LUA_TNONE ? 2 : 3;
            // With info:CleanKey("k"), slot 3 is empty, so count is 2 and the one-argument
            // overload runs; with info:CleanKey("k", true), count is 3 and saveNow is read. A call
            // with four arguments still gives 3 here and then fails the count check, and a call
            // with only self gives 2 and fails as well.
            ToLua.CheckArgsCount(L, count);
            ServerUserInfo obj = (ServerUserInfo)ToLua.CheckObject(L, 1, typeof(ServerUserInfo));
            string key = ToLua.CheckString(L, 2);
            if (count == 3)
            {
                bool saveNow = LuaDLL.luaL_checkboolean(L, 3);
                obj.CleanKey(key, saveNow);
            }
            else
            {
                obj.CleanKey(key);
            }
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int SetWorkNo(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            ServerUserInfo obj = (ServerUserInfo)ToLua.CheckObject(L, 1, typeof(ServerUserInfo));
            string workNo = ToLua.CheckString(L, 2);
            obj.SetWorkNo(workNo);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetWorkNo(IntPtr L)
    {
        try
        {
            // GetWorkNo takes only self; the 1 returned counts the pushed string.
            ToLua.CheckArgsCount(L, 1);
            ServerUserInfo obj = (ServerUserInfo)ToLua.CheckObject(L, 1, typeof(ServerUserInfo));
            string o = obj.GetWorkNo();
            LuaDLL.lua_pushstring(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int SetPrefs(IntPtr L)
    {
        try
        {
            // Three slots: self, then key and value, both strings, which SetPrefs receives in that
            // order.
            ToLua.CheckArgsCount(L, 3);
            ServerUserInfo obj = (ServerUserInfo)ToLua.CheckObject(L, 1, typeof(ServerUserInfo));
            string key = ToLua.CheckString(L, 2);
            string val = ToLua.CheckString(L, 3);
            obj.SetPrefs(key, val);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetPrefs(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            ServerUserInfo obj = (ServerUserInfo)ToLua.CheckObject(L, 1, typeof(ServerUserInfo));
            string key = ToLua.CheckString(L, 2);
            // GetPrefs's answer for the key is pushed as the single result, so Lua receives it as
            // a return value.
            string o = obj.GetPrefs(key);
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
            // Each read of Instance from Lua pushes whatever ServerUserInfo.Instance returns at
            // that moment.
            ToLua.PushObject(L, ServerUserInfo.Instance);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }
}
