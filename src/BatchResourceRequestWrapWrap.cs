/*
 * Makes BatchResourceRequestWrap usable from Lua as a class whose functions check their Lua
 * arguments, call the matching C# method and push any result back. Each function returns how many
 * values it pushed and turns any exception into a Lua error.
 */
using System;
using LuaInterface;

/// <summary>
/// Exposes BatchResourceRequestWrap to Lua: New(), then Push each resource name and request the
/// batch at once (RequestResource) or in the background (RequestResourceAsync).
/// </summary>
public class BatchResourceRequestWrapWrap
{
	/// <summary>
	/// Lua sees only the names registered here, and __tostring lets Lua print a batch.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(BatchResourceRequestWrap), typeof(System.Object));
		L.RegFunction("New", _CreateBatchResourceRequestWrap);
		L.RegFunction("Push", Push);
		L.RegFunction("RequestResource", RequestResource);
		L.RegFunction("RequestResourceAsync", RequestResourceAsync);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateBatchResourceRequestWrap(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ToLua.PushObject(L, new BatchResourceRequestWrap());
			// Returns 1 because one value, the new batch, is on the stack.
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
			ToLua.CheckArgsCount(L, 2);
			// Argument 1 is the batch as self from a colon call, and argument 2 is the resource
			// name.
			BatchResourceRequestWrap batch = (BatchResourceRequestWrap)ToLua.CheckObject(L, 1, typeof(BatchResourceRequestWrap));
			batch.Push(ToLua.CheckString(L, 2));
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RequestResource(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			BatchResourceRequestWrap batch = (BatchResourceRequestWrap)ToLua.CheckObject(L, 1, typeof(BatchResourceRequestWrap));
			// The batch's boolean result is the one value returned to Lua.
			LuaDLL.lua_pushboolean(L, batch.RequestResource());
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RequestResourceAsync(IntPtr L)
	{
		try
		{
			// The progress handler is optional, so self and the callback may be followed by it.
			int count = LuaDLL.lua_type(L, 3) == LuaTypes.LUA_TNONE ? 2 : 3;
			// A call of batch:RequestResourceAsync(cb) leaves two values, so slot 3 is none and
			// count is 2, while batch:RequestResourceAsync(cb, prog) makes it 3.
			ToLua.CheckArgsCount(L, count);
			BatchResourceRequestWrap batch = (BatchResourceRequestWrap)ToLua.CheckObject(L, 1, typeof(BatchResourceRequestWrap));
			// A Lua function becomes an Action<int> only after DelegateFactory.Init has registered
			// that type, otherwise CreateDelegate throws.
			Action<int> callback = DelegateFactory.CheckDelegate<Action<int>>(L, 2);
			batch.RequestResourceAsync(callback, count == 3 ? DelegateFactory.CheckDelegate<Action<float>>(L, 3) : null);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}
}
