/*
 * The maker is registered on System.Object, and its Instance is pushed with PushObject rather than
 * Push. Each callback checks the argument count and the type of argument 1, forwards the call to
 * the maker, and turns any exception into a Lua error. Only Init returns a value.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Exposes YLGifMaker to Lua through its Instance: Init on a camera (which gets the ARRecord that
/// ARRecordWrap exposes), StartRecord, StopRecord and Release, called with a colon.
/// </summary>
public class YLGifMakerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(YLGifMaker), typeof(System.Object));
		L.RegFunction("Init", Init);
		L.RegFunction("StartRecord", StartRecord);
		L.RegFunction("StopRecord", StopRecord);
		L.RegFunction("Release", Release);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			YLGifMaker maker = (YLGifMaker)ToLua.CheckObject(L, 1, typeof(YLGifMaker));
			// The camera is checked with CheckUnityObject, the check for Unity objects, unlike the
			// maker in argument 1.
			Camera sourceCamera = (Camera)ToLua.CheckUnityObject(L, 2, typeof(Camera));
			// Init's bool result goes back to the script as a Lua boolean, the only value a method
			// in this wrap returns.
			LuaDLL.lua_pushboolean(L, maker.Init(sourceCamera));
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StartRecord(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			YLGifMaker maker = (YLGifMaker)ToLua.CheckObject(L, 1, typeof(YLGifMaker));
			maker.StartRecord();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopRecord(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			YLGifMaker maker = (YLGifMaker)ToLua.CheckObject(L, 1, typeof(YLGifMaker));
			maker.StopRecord();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Release(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			YLGifMaker maker = (YLGifMaker)ToLua.CheckObject(L, 1, typeof(YLGifMaker));
			maker.Release();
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
			// Instance is registered without a setter, so Lua can only read it.
			ToLua.PushObject(L, YLGifMaker.Instance);
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}
}
