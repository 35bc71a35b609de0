/*
 * Register exposes RemoteResourceManager as a Lua class whose base is MonoBehaviour, plus an
 * Instance property. Each method callback takes the instance at stack index 1 and its arguments
 * after it, converts Lua functions to C# delegates with DelegateFactory, and forwards the call.
 */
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
		// No setter is registered, so Lua can read Instance but not assign it.
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitRemoteConfig(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			RemoteResourceManager manager = (RemoteResourceManager)ToLua.CheckObject(L, 1, typeof(RemoteResourceManager));
			string url = ToLua.CheckString(L, 2);
			// Slot 3 must be a Lua function taking one string; it becomes the Action<string>
			// passed to InitRemoteConfig.
			manager.InitRemoteConfig(url, DelegateFactory.CheckDelegate<Action<string>>(L, 3));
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
			// Six stack slots: the instance, three strings, then the completion and progress
			// functions, as in mgr:DownloadRemoteResource(name, dir, md5, onDone, onProgress).
			ToLua.CheckArgsCount(L, 6);
			RemoteResourceManager manager = (RemoteResourceManager)ToLua.CheckObject(L, 1, typeof(RemoteResourceManager));
			string resName = ToLua.CheckString(L, 2);
			string localDir = ToLua.CheckString(L, 3);
			string md5 = ToLua.CheckString(L, 4);
			manager.DownloadRemoteResource(resName, localDir, md5, DelegateFactory.CheckDelegate<Action<bool>>(L, 5), DelegateFactory.CheckDelegate<Action<float>>(L, 6));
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
