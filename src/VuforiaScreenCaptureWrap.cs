/*
 * Each callback checks the argument count and the component type of argument 1, forwards the call,
 * returns no values to Lua, and raises any exception as a Lua error. No Instance is registered, so
 * the object has to come from the script, for example through GameObject:GetComponent.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Exposes VuforiaScreenCapture to Lua: a script takes the component from its object and captures
/// the camera or the screen, then saves or shares the capture, with colon calls.
/// </summary>
public class VuforiaScreenCaptureWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(VuforiaScreenCapture), typeof(MonoBehaviour));
		L.RegFunction("CaptureMain", CaptureMain);
		L.RegFunction("CaptureScreen", CaptureScreen);
		L.RegFunction("ShareImg", ShareImg);
		L.RegFunction("SaveImg", SaveImg);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CaptureMain(IntPtr L)
	{
		try
		{
			// The only argument is the component itself, as passed by the colon call.
			ToLua.CheckArgsCount(L, 1);
			VuforiaScreenCapture capture = (VuforiaScreenCapture)ToLua.CheckObject(L, 1, typeof(VuforiaScreenCapture));
			capture.CaptureMain();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CaptureScreen(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			VuforiaScreenCapture capture = (VuforiaScreenCapture)ToLua.CheckObject(L, 1, typeof(VuforiaScreenCapture));
			capture.CaptureScreen();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShareImg(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			VuforiaScreenCapture capture = (VuforiaScreenCapture)ToLua.CheckObject(L, 1, typeof(VuforiaScreenCapture));
			capture.ShareImg();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SaveImg(IntPtr L)
	{
		try
		{
			// Two arguments are required here, unlike the other three calls. CheckDelegate
			// converts argument 2, a Lua function, into the Action that is handed to the
			// component's SaveImg.
			ToLua.CheckArgsCount(L, 2);
			VuforiaScreenCapture capture = (VuforiaScreenCapture)ToLua.CheckObject(L, 1, typeof(VuforiaScreenCapture));
			capture.SaveImg(DelegateFactory.CheckDelegate<Action>(L, 2));
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}
}
