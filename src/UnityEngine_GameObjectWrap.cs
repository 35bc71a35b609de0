using System;
using LuaInterface;

/// <summary>
/// Exposes UnityEngine.GameObject to Lua: finding an object by name or path and taking a component
/// by type name, which is how scripts reach the managers and components the other wraps expose.
/// </summary>
public class UnityEngine_GameObjectWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.GameObject), typeof(UnityEngine.Object), null);
		L.RegFunction("Find", new LuaCSFunction(UnityEngine_GameObjectWrap.Find));
		L.RegFunction("GetComponent", new LuaCSFunction(UnityEngine_GameObjectWrap.GetComponent));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Find(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string name = ToLua.CheckString(L, 1);
			UnityEngine.GameObject obj = UnityEngine.GameObject.Find(name);
			ToLua.Push(L, obj);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetComponent(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject gameObject = (UnityEngine.GameObject)ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			string type = ToLua.CheckString(L, 2);
			UnityEngine.Component component = gameObject.GetComponent(type);
			ToLua.Push(L, component);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
}
