/*
 * Lua reaches the manager through Instance, which is registered without a setter, and calls
 * OpenFlash or CloseFlash on it with a colon. Each callback checks its arguments, forwards the
 * call to the manager and turns any exception into a Lua error.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Exposes VuforiaManager's torch to Lua through the Instance that NativeBridge.InitVuforia made
/// (nil before it).
/// </summary>
public class VuforiaManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(VuforiaManager), typeof(MonoBehaviour));
		L.RegFunction("OpenFlash", OpenFlash);
		L.RegFunction("CloseFlash", CloseFlash);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OpenFlash(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// The single argument is the manager passed by the colon call. CheckObject raises an
			// error for any other type.
			VuforiaManager manager = (VuforiaManager)ToLua.CheckObject(L, 1, typeof(VuforiaManager));
			manager.OpenFlash();
			// No values are returned to Lua.
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CloseFlash(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			VuforiaManager manager = (VuforiaManager)ToLua.CheckObject(L, 1, typeof(VuforiaManager));
			manager.CloseFlash();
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
			ToLua.Push(L, VuforiaManager.Instance);
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}
}
