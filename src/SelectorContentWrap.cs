/*
 * Register declares SelectorContent as a Lua class with MonoBehaviour as base and attaches seven
 * method callbacks. Each one checks its argument count, takes the picker from stack index 1 (the
 * colon call's self), converts the remaining arguments and forwards to the same-named
 * SelectorContent method. Getters push one value and return 1; the rest return 0. Lua numbers
 * arrive as doubles and are cast to int before they are used as indices.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Exposes the picker wheel's choose, read and edit members to Lua; its drag part is driven by the
/// event system.
/// </summary>
public class SelectorContentWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(SelectorContent), typeof(MonoBehaviour));
		L.RegFunction("SetChooseItemIndexFromDataList", SetChooseItemIndexFromDataList);
		L.RegFunction("GetChooseText", GetChooseText);
		L.RegFunction("GetChooseIndex", GetChooseIndex);
		L.RegFunction("AddRowData", AddRowData);
		L.RegFunction("RemoveRowData", RemoveRowData);
		L.RegFunction("SetRowData", SetRowData);
		L.RegFunction("ClearData", ClearData);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetChooseItemIndexFromDataList(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SelectorContent picker = (SelectorContent)ToLua.CheckObject(L, 1, typeof(SelectorContent));
			// The cast truncates toward zero, so a Lua 2.7 selects 2 and -0.5 becomes 0; no range
			// check is done in this callback.
			picker.SetChooseItemIndexFromDataList((int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetChooseText(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			SelectorContent picker = (SelectorContent)ToLua.CheckObject(L, 1, typeof(SelectorContent));
			// The chosen text is pushed as a Lua string, and 1 is the result count.
			LuaDLL.lua_pushstring(L, picker.GetChooseText());
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetChooseIndex(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			SelectorContent picker = (SelectorContent)ToLua.CheckObject(L, 1, typeof(SelectorContent));
			LuaDLL.lua_pushinteger(L, picker.GetChooseIndex());
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddRowData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SelectorContent picker = (SelectorContent)ToLua.CheckObject(L, 1, typeof(SelectorContent));
			picker.AddRowData(ToLua.CheckString(L, 2));
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RemoveRowData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SelectorContent picker = (SelectorContent)ToLua.CheckObject(L, 1, typeof(SelectorContent));
			// The same truncating cast applies: a Lua 1.9 passes 1 to RemoveRowData.
			picker.RemoveRowData((int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRowData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			SelectorContent picker = (SelectorContent)ToLua.CheckObject(L, 1, typeof(SelectorContent));
			// Lua order is text first, then index: picker:SetRowData("Row", 3) passes "Row" from
			// slot 2 and 3 from slot 3.
			picker.SetRowData(ToLua.CheckString(L, 2), (int)LuaDLL.luaL_checknumber(L, 3));
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearData(IntPtr L)
	{
		try
		{
			// Only self is expected; any extra argument makes the call fail the count check.
			ToLua.CheckArgsCount(L, 1);
			SelectorContent picker = (SelectorContent)ToLua.CheckObject(L, 1, typeof(SelectorContent));
			picker.ClearData();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}
}
