/*
 * Register builds a Lua table of static functions, each a thin callback that checks the exact
 * argument count and reads arguments from the Lua stack starting at index 1, since dot calls pass
 * no self. It then forwards to the matching static RecordTheScreen method and returns how many
 * results it pushed. A C# exception inside any callback is turned into a Lua error by
 * toluaL_exception, so the script sees a failed call.
 */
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
		// BeginStaticLibs and EndStaticLibs must bracket the RegFunction calls; each name
		// registered between them becomes a field of the RecordTheScreen table.
		L.BeginStaticLibs("RecordTheScreen");
		L.RegFunction("StartRecord", StartRecord);
		L.RegFunction("StopRecord", StopRecord);
		L.RegFunction("LoadingREC", LoadingREC);
		L.RegFunction("Play", Play);
		L.RegFunction("Stop", Stop);
		L.RegFunction("UnLoad", UnLoad);
		L.RegFunction("SaveVideo", SaveVideo);
		L.RegFunction("GetPlayState", GetPlayState);
		L.RegFunction("GetLastVideoPath", GetLastVideoPath);
		L.RegFunction("HideOrShowUniWebView", HideOrShowUniWebView);
		L.EndStaticLibs();
	}

	/// <summary>
	/// The attribute marks the method as a native callback so it can be handed to Lua when code is
	/// compiled ahead of time; every callback in this class carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StartRecord(IntPtr L)
	{
		try
		{
			// Exactly two arguments, as in RecordTheScreen.StartRecord(manager, image); each one
			// is checked to be a GameObject before RecordTheScreen.StartRecord runs.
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
	private static int StopRecord(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			RecordTheScreen.StopRecord();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadingREC(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			RecordTheScreen.LoadingREC();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Play(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			RecordTheScreen.Play();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Stop(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			RecordTheScreen.Stop();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UnLoad(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			RecordTheScreen.UnLoad();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SaveVideo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			RecordTheScreen.SaveVideo();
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
			// The play state goes back as a Lua integer, and the 1 returned tells Lua there is one
			// result.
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
			// The path is pushed as a Lua string; the 1 returned is the result count.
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
			// Slot 2 is read as a boolean and passed on unchanged as the show flag, with the
			// GameObject from slot 1.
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
