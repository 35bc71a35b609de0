/*
 * Each private static function is a Lua-callable C function. It checks the count and types of the
 * values on the Lua stack, calls the task and returns how many values it pushed back. Any
 * exception is passed to toluaL_exception, which reports it as a Lua error instead of letting it
 * leave the callback.
 */
using System;
using LuaInterface;

/// <summary>
/// Exposes MultiplyRemoteResourceDownloadTask to Lua: New(localDir, callback, progress), then Push
/// each part and Start the batch.
/// </summary>
public class MultiplyRemoteResourceDownloadTaskWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(MultiplyRemoteResourceDownloadTask), typeof(System.Object));
		L.RegFunction("New", _CreateMultiplyRemoteResourceDownloadTask);
		L.RegFunction("Push", Push);
		L.RegFunction("Start", Start);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateMultiplyRemoteResourceDownloadTask(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			string localDir = ToLua.CheckString(L, 1);
			// The Lua functions in slots 2 and 3 must convert to these delegate types, or the call
			// fails into the catch below.
			Action<bool> callback = DelegateFactory.CheckDelegate<Action<bool>>(L, 2);
			Action<float> progressHandler = DelegateFactory.CheckDelegate<Action<float>>(L, 3);
			// The new task is pushed as a Lua object and the function returns 1. Lua then passes
			// that object back as argument 1 to Push and Start.
			ToLua.PushObject(L, new MultiplyRemoteResourceDownloadTask(localDir, callback, progressHandler));
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Push(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			MultiplyRemoteResourceDownloadTask task = (MultiplyRemoteResourceDownloadTask)ToLua.CheckObject(L, 1, typeof(MultiplyRemoteResourceDownloadTask));
			// Both strings are required; what each one means is decided by the task's Push.
			task.Push(ToLua.CheckString(L, 2), ToLua.CheckString(L, 3));
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Start(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			MultiplyRemoteResourceDownloadTask task = (MultiplyRemoteResourceDownloadTask)ToLua.CheckObject(L, 1, typeof(MultiplyRemoteResourceDownloadTask));
			// Returns 0 because nothing is pushed back to Lua.
			task.Start();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}
}
