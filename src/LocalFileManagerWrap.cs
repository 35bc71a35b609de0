/*
 * Exposes the shared LocalFileManager object to Lua, whose methods cover local resource files,
 * sub-app files, resource MD5 entries, configs and caches, many of them keyed by an integer id.
 * Register builds the class table; scripts get the object through the read-only Instance property
 * and call its methods with colon syntax, so every method callback treats stack slot 1 as the
 * LocalFileManager and counts it among its arguments. Each callback checks the argument count and
 * types, forwards to LocalFileManager, pushes at most one boolean or string and returns the number
 * pushed. Failures become Lua errors through the same catch path in every callback.
 */
using LuaInterface;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LocalFileManagerWrap
{
    public static void Register(LuaState L)
    {
        // LocalFileManager is registered with System.Object as its base, so it is treated as a
        // plain managed class rather than a Unity component, and no __eq metamethod is registered
        // for it.
        L.BeginClass(typeof(LocalFileManager), typeof(System.Object), null);
        L.RegFunction("IsExistLocalResFile", new LuaCSFunction(IsExistLocalResFile));
        L.RegFunction("LoadSubAppFiles", new LuaCSFunction(LoadSubAppFiles));
        L.RegFunction("UnLoadSubAppFiles", new LuaCSFunction(UnLoadSubAppFiles));
        L.RegFunction("AddSubAppDWNResourceMD5", new LuaCSFunction(AddSubAppDWNResourceMD5));
        L.RegFunction("RemoveSubAppDWNResourceMD5", new LuaCSFunction(RemoveSubAppDWNResourceMD5));
        L.RegFunction("ExisitLocalResFile", new LuaCSFunction(ExisitLocalResFile));
        L.RegFunction("ReadConfig", new LuaCSFunction(ReadConfig));
        L.RegFunction("WriteConfig", new LuaCSFunction(WriteConfig));
        L.RegFunction("ReadSubAppConfig", new LuaCSFunction(ReadSubAppConfig));
        L.RegFunction("WriteSubAppConfig", new LuaCSFunction(WriteSubAppConfig));
        L.RegFunction("ClearSubAppCache", new LuaCSFunction(ClearSubAppCache));
        L.RegFunction("IsSunAppCache", new LuaCSFunction(IsSunAppCache));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        // Instance has a null setter, making it read-only; Lua reaches every method below through
        // the object it returns.
        L.RegVar("Instance", new LuaCSFunction(get_Instance), null);
        L.EndClass();
    }

    /// <summary>
    /// The attribute lets the native Lua runtime call this static method under AOT compilation;
    /// returning 1 tells Lua that one result, the boolean, is on the stack.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int IsExistLocalResFile(IntPtr L)
    {
        try
        {

            // Three arguments counting the receiver: the object plus two strings, so a dot-syntax
            // call that leaves out the object fails this count.
            ToLua.CheckArgsCount(L, 3);
            // CheckObject raises a Lua error when slot 1 holds anything other than a
            // LocalFileManager.
            LocalFileManager obj = (LocalFileManager)ToLua.CheckObject(L, 1, typeof(LocalFileManager));
            System.String str;
            str = ToLua.CheckString(L, 2);
            System.String str2;
            str2 = ToLua.CheckString(L, 3);
            bool o = obj.IsExistLocalResFile(str, str2);
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int LoadSubAppFiles(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 4);
            LocalFileManager obj = (LocalFileManager)ToLua.CheckObject(L, 1, typeof(LocalFileManager));
            int num;
            // The id arrives as a Lua number and is truncated to int, so 2.9 becomes 2.
            num = (int)LuaDLL.luaL_checknumber(L, 2);
            System.String str;
            str = ToLua.CheckString(L, 3);
            System.Action<int> arg2 = null;
            // The callback slot accepts either a raw Lua function or a delegate already created on
            // the C# side; the Lua type tag decides which path runs.
            LuaTypes funcType = LuaDLL.lua_type(L, 4);

            if (funcType != LuaTypes.LUA_TFUNCTION)
            {
                // A value that is not a Lua function must already be an Action<int>; anything else
                // raises through CheckObject.
                arg2 = (System.Action<int>)ToLua.CheckObject(L, 4, typeof(System.Action<int>));
            }
            else
            {
                LuaFunction func = ToLua.ToLuaFunction(L, 4);
                // DelegateFactory wraps the Lua function so LocalFileManager can invoke it as an
                // ordinary Action<int>, with the int handed on to the Lua function.
                arg2 = DelegateFactory.CreateDelegate(typeof(System.Action<int>), func) as System.Action<int>;
            }

            // Returns 0: any outcome of the load reaches Lua only through the callback, not as a
            // return value.
            obj.LoadSubAppFiles(num, str, arg2);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int UnLoadSubAppFiles(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 4);
            LocalFileManager obj = (LocalFileManager)ToLua.CheckObject(L, 1, typeof(LocalFileManager));
            int num;
            num = (int)LuaDLL.luaL_checknumber(L, 2);
            System.String str;
            str = ToLua.CheckString(L, 3);
            System.Action<int> arg2 = null;
            LuaTypes funcType = LuaDLL.lua_type(L, 4);

            // Same callback handling as LoadSubAppFiles: an existing Action<int> is taken as it
            // is, and a Lua function is wrapped by DelegateFactory.
            if (funcType != LuaTypes.LUA_TFUNCTION)
            {
                arg2 = (System.Action<int>)ToLua.CheckObject(L, 4, typeof(System.Action<int>));
            }
            else
            {
                LuaFunction func = ToLua.ToLuaFunction(L, 4);
                arg2 = DelegateFactory.CreateDelegate(typeof(System.Action<int>), func) as System.Action<int>;
            }

            obj.UnLoadSubAppFiles(num, str, arg2);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int AddSubAppDWNResourceMD5(IntPtr L)
    {
        try
        {

            // Four arguments counting the receiver: the integer id and two strings, passed in that
            // order to AddSubAppDWNResourceMD5.
            ToLua.CheckArgsCount(L, 4);
            LocalFileManager obj = (LocalFileManager)ToLua.CheckObject(L, 1, typeof(LocalFileManager));
            int num;
            num = (int)LuaDLL.luaL_checknumber(L, 2);
            System.String str;
            str = ToLua.CheckString(L, 3);
            System.String str2;
            str2 = ToLua.CheckString(L, 4);
            obj.AddSubAppDWNResourceMD5(num, str, str2);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int RemoveSubAppDWNResourceMD5(IntPtr L)
    {
        try
        {

            // Removal takes one string fewer than AddSubAppDWNResourceMD5, so three arguments
            // counting the receiver.
            ToLua.CheckArgsCount(L, 3);
            LocalFileManager obj = (LocalFileManager)ToLua.CheckObject(L, 1, typeof(LocalFileManager));
            int num;
            num = (int)LuaDLL.luaL_checknumber(L, 2);
            System.String str;
            str = ToLua.CheckString(L, 3);
            obj.RemoveSubAppDWNResourceMD5(num, str);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int ExisitLocalResFile(IntPtr L)
    {
        try
        {

            // Unlike IsExistLocalResFile, this lookup takes an integer id and one string instead
            // of two strings.
            ToLua.CheckArgsCount(L, 3);
            LocalFileManager obj = (LocalFileManager)ToLua.CheckObject(L, 1, typeof(LocalFileManager));
            int num;
            num = (int)LuaDLL.luaL_checknumber(L, 2);
            System.String str;
            str = ToLua.CheckString(L, 3);
            bool o = obj.ExisitLocalResFile(num, str);
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int ReadConfig(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 2);
            LocalFileManager obj = (LocalFileManager)ToLua.CheckObject(L, 1, typeof(LocalFileManager));
            System.String str;
            str = ToLua.CheckString(L, 2);
            string o = obj.ReadConfig(str);
            // The text returned by ReadConfig is pushed as a Lua string, the single result.
            LuaDLL.lua_pushstring(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int WriteConfig(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 3);
            LocalFileManager obj = (LocalFileManager)ToLua.CheckObject(L, 1, typeof(LocalFileManager));
            System.String str;
            str = ToLua.CheckString(L, 2);
            System.String str2;
            str2 = ToLua.CheckString(L, 3);
            // WriteConfig reports its outcome as a boolean, which is passed back so Lua can test
            // whether the write took effect.
            bool o = obj.WriteConfig(str, str2);
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int ReadSubAppConfig(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 3);
            LocalFileManager obj = (LocalFileManager)ToLua.CheckObject(L, 1, typeof(LocalFileManager));
            int num;
            num = (int)LuaDLL.luaL_checknumber(L, 2);
            System.String str;
            str = ToLua.CheckString(L, 3);
            // The sub-app variant adds the integer id before the string key; the result is pushed
            // as a string like ReadConfig.
            string o = obj.ReadSubAppConfig(num, str);
            LuaDLL.lua_pushstring(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int WriteSubAppConfig(IntPtr L)
    {
        try
        {

            // Four arguments counting the receiver: the id and two strings, in the order
            // WriteSubAppConfig takes them.
            ToLua.CheckArgsCount(L, 4);
            LocalFileManager obj = (LocalFileManager)ToLua.CheckObject(L, 1, typeof(LocalFileManager));
            int num;
            num = (int)LuaDLL.luaL_checknumber(L, 2);
            System.String str;
            str = ToLua.CheckString(L, 3);
            System.String str2;
            str2 = ToLua.CheckString(L, 4);
            bool o = obj.WriteSubAppConfig(num, str, str2);
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int ClearSubAppCache(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 2);
            LocalFileManager obj = (LocalFileManager)ToLua.CheckObject(L, 1, typeof(LocalFileManager));
            int num;
            num = (int)LuaDLL.luaL_checknumber(L, 2);
            // Only the integer id is needed; the boolean returned by ClearSubAppCache is handed
            // back to Lua.
            bool o = obj.ClearSubAppCache(num);
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int IsSunAppCache(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 2);
            LocalFileManager obj = (LocalFileManager)ToLua.CheckObject(L, 1, typeof(LocalFileManager));
            int num;
            num = (int)LuaDLL.luaL_checknumber(L, 2);
            // Queries by integer id alone and returns the boolean to Lua.
            bool o = obj.IsSunAppCache(num);
            LuaDLL.lua_pushboolean(L, o);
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
            // Static getter: it ignores stack arguments and pushes the object that every method
            // callback above expects in slot 1.
            ToLua.PushObject(L, LocalFileManager.Instance);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }
}
