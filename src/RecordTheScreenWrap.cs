using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Binds the static RecordTheScreen calls into a Lua table named RecordTheScreen: recording the
/// screen, playing the last video back, saving it, and showing or hiding the web view.
/// </summary>
public class RecordTheScreenWrap
{
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("RecordTheScreen");
		L.RegFunction("StartRecord", StartRecord);
		L.RegFunction("StopRecord", L1 => Call(L1, RecordTheScreen.StopRecord));
		L.RegFunction("LoadingREC", L1 => Call(L1, RecordTheScreen.LoadingREC));
		L.RegFunction("Play", L1 => Call(L1, RecordTheScreen.Play));
		L.RegFunction("Stop", L1 => Call(L1, RecordTheScreen.Stop));
		L.RegFunction("UnLoad", L1 => Call(L1, RecordTheScreen.UnLoad));
		L.RegFunction("SaveVideo", L1 => Call(L1, RecordTheScreen.SaveVideo));
		L.RegFunction("GetPlayState", GetPlayState);
		L.RegFunction("GetLastVideoPath", GetLastVideoPath);
		L.RegFunction("HideOrShowUniWebView", HideOrShowUniWebView);
		L.EndStaticLibs();
	}

	// A call without arguments or results.
	private static int Call(IntPtr L, Action action)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			action();
			return 0;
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
			ToLua.CheckArgsCount(L, 2);
			GameObject videoManager = (GameObject)ToLua.CheckUnityObject(L, 1, typeof(GameObject));
			GameObject videoImage = (GameObject)ToLua.CheckUnityObject(L, 2, typeof(GameObject));
			RecordTheScreen.StartRecord(videoManager, videoImage);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPlayState(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushinteger(L, RecordTheScreen.GetPlayState());
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetLastVideoPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushstring(L, RecordTheScreen.GetLastVideoPath());
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int HideOrShowUniWebView(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GameObject obj = (GameObject)ToLua.CheckUnityObject(L, 1, typeof(GameObject));
			bool show = LuaDLL.luaL_checkboolean(L, 2);
			RecordTheScreen.HideOrShowUniWebView(obj, show);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}
}
