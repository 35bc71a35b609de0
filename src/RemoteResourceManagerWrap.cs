using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Exposes RemoteResourceManager to Lua: the remote config and single downloads, reached through
/// the Instance property with colon calls.
/// </summary>
public class RemoteResourceManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(RemoteResourceManager), typeof(MonoBehaviour));
		L.RegFunction("InitRemoteConfig", InitRemoteConfig);
		L.RegFunction("DownloadRemoteResource", DownloadRemoteResource);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	/// <summary>A Lua function is wrapped in a delegate of type T; a C# delegate or nil passes through.</summary>
	internal static T CheckDelegate<T>(IntPtr L, int stackPos) where T : class
	{
		if (LuaDLL.lua_type(L, stackPos) != LuaTypes.LUA_TFUNCTION)
		{
			return (T)ToLua.CheckObject(L, stackPos, typeof(T));
		}
		return DelegateFactory.CreateDelegate(typeof(T), ToLua.ToLuaFunction(L, stackPos)) as T;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitRemoteConfig(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			RemoteResourceManager manager = (RemoteResourceManager)ToLua.CheckObject(L, 1, typeof(RemoteResourceManager));
			string url = ToLua.CheckString(L, 2);
			manager.InitRemoteConfig(url, CheckDelegate<Action<string>>(L, 3));
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DownloadRemoteResource(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 6);
			RemoteResourceManager manager = (RemoteResourceManager)ToLua.CheckObject(L, 1, typeof(RemoteResourceManager));
			string resName = ToLua.CheckString(L, 2);
			string localDir = ToLua.CheckString(L, 3);
			string md5 = ToLua.CheckString(L, 4);
			manager.DownloadRemoteResource(resName, localDir, md5, CheckDelegate<Action<bool>>(L, 5), CheckDelegate<Action<float>>(L, 6));
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Instance(IntPtr L)
	{
		try
		{
			ToLua.Push(L, RemoteResourceManager.Instance);
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}
}
