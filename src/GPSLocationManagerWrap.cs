/*
 * Binds GPSLocationManager to Lua via tolua: Register maps a method, the == and tostring
 * metamethods and two properties with no setter onto the static callbacks below. Each callback
 * reads the Lua stack, calls the object, pushes any result and returns how many values it pushed,
 * and managed exceptions become Lua errors.
 */
using System;
using LuaInterface;

public class GPSLocationManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(GPSLocationManager), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("StartGetLocation", new LuaCSFunction(GPSLocationManagerWrap.StartGetLocation));
		L.RegFunction("__eq", new LuaCSFunction(GPSLocationManagerWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("Latitude", new LuaCSFunction(GPSLocationManagerWrap.get_Latitude), null);
		L.RegVar("Longitude", new LuaCSFunction(GPSLocationManagerWrap.get_Longitude), null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StartGetLocation(IntPtr L)
	{
		int result;
		try
		{
			// Exactly two arguments: the manager at index 1 (the receiver of a colon call) and the
			// callback at index 2.
			ToLua.CheckArgsCount(L, 2);
			GPSLocationManager gpslocationManager = (GPSLocationManager)ToLua.CheckObject(L, 1, typeof(GPSLocationManager));
			Action<bool> value;
			LuaTypes luaTypes = LuaDLL.lua_type(L, 2);
			// A Lua function is wrapped into an Action<bool> by DelegateFactory; any other value
			// must already be an Action<bool> object, or CheckObject raises an error.
			if (luaTypes != LuaTypes.LUA_TFUNCTION)
			{
				value = (Action<bool>)ToLua.CheckObject(L, 2, typeof(Action<bool>));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				value = (DelegateFactory.CreateDelegate(typeof(Action<bool>), func) as Action<bool>);
			}
			gpslocationManager.StartGetLocation(value);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Both operands are typed UnityEngine.Object, so Unity's overloaded == applies rather
			// than plain reference equality; non-Object values fail the cast and become Lua
			// errors.
			bool b = x == y;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Latitude(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GPSLocationManager gpslocationManager = (GPSLocationManager)obj;
			float latitude = gpslocationManager.Latitude;
			LuaDLL.lua_pushnumber(L, (double)latitude);
			result = 1;
		}
		catch (Exception e)
		{
			// A nil receiver leaves obj null, the cast still passes and reading Latitude throws;
			// the Lua error then reports indexing nil instead of the raw exception text.
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index Latitude on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Longitude(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GPSLocationManager gpslocationManager = (GPSLocationManager)obj;
			float longitude = gpslocationManager.Longitude;
			LuaDLL.lua_pushnumber(L, (double)longitude);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index Longitude on a nil value");
		}
		return result;
	}
}
