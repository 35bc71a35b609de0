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
		L.RegFunction("StartRecord", L1 => Call(L1, maker => maker.StartRecord()));
		L.RegFunction("StopRecord", L1 => Call(L1, maker => maker.StopRecord()));
		L.RegFunction("Release", L1 => Call(L1, maker => maker.Release()));
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	// A call on the maker (argument 1) without further arguments or results.
	private static int Call(IntPtr L, Action<YLGifMaker> action)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			action((YLGifMaker)ToLua.CheckObject(L, 1, typeof(YLGifMaker)));
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			YLGifMaker maker = (YLGifMaker)ToLua.CheckObject(L, 1, typeof(YLGifMaker));
			Camera sourceCamera = (Camera)ToLua.CheckUnityObject(L, 2, typeof(Camera));
			LuaDLL.lua_pushboolean(L, maker.Init(sourceCamera));
			return 1;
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
			ToLua.PushObject(L, YLGifMaker.Instance);
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}
}
