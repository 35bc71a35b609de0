/*
 * Each callback reads its arguments off the Lua stack, calls the list and pushes the result. A C#
 * exception is caught and raised as a Lua error instead of escaping the callback.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// Exposes List&lt;UITemplateFlag&gt; (what NativeBridge.FindAllUITemplate gives) to Lua as
/// System.Collections.Generic.List_UITemplateFlag: Count, and list:get_Item(i) from index 0.
/// </summary>
public class System_Collections_Generic_List_UITemplateFlagWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(List<UITemplateFlag>), typeof(System.Object), "List_UITemplateFlag");
		L.RegFunction("get_Item", get_Item);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("Count", get_Count, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Item(IntPtr L)
	{
		try
		{
			// Exactly two arguments: the list itself, passed by the colon call, and the index.
			ToLua.CheckArgsCount(L, 2);
			List<UITemplateFlag> list = (List<UITemplateFlag>)ToLua.CheckObject(L, 1, typeof(List<UITemplateFlag>));
			// The Lua number is truncated to int, so 1.9 reads item 1. An index below 0, or at or
			// above Count, makes the indexer throw, and that becomes a Lua error.
			int index = (int)LuaDLL.luaL_checknumber(L, 2);
			ToLua.Push(L, list[index]);
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Count(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			List<UITemplateFlag> list = (List<UITemplateFlag>)obj;
			LuaDLL.lua_pushinteger(L, list.Count);
			return 1;
		}
		catch (Exception exception)
		{
			// A nil self gets the nil-index message. Any other failure, such as a value that fails
			// the cast to the list type, keeps its own message.
			return LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index Count on a nil value" : exception.Message);
		}
	}
}
