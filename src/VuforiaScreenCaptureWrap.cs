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
		L.RegFunction("CaptureMain", L1 => Call(L1, capture => capture.CaptureMain()));
		L.RegFunction("CaptureScreen", L1 => Call(L1, capture => capture.CaptureScreen()));
		L.RegFunction("ShareImg", L1 => Call(L1, capture => capture.ShareImg()));
		L.RegFunction("SaveImg", SaveImg);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	// A call on the component (argument 1) without further arguments or results.
	private static int Call(IntPtr L, Action<VuforiaScreenCapture> action)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			action((VuforiaScreenCapture)ToLua.CheckObject(L, 1, typeof(VuforiaScreenCapture)));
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
