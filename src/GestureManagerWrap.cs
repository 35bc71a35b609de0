/*
 * Binds GestureManager to Lua through tolua: Register declares it as a MonoBehaviour subclass and
 * maps equality, tostring, the CanRecognize property and four events onto the static callbacks
 * below. CanRecognize is a plain boolean read and written on the component. Each event getter
 * pushes a name-tagged EventObject instead of the delegate. Each event setter takes an EventObject
 * back from Lua and, by its op, either wraps its Lua function in a typed delegate and subscribes
 * it or finds and unsubscribes the matching earlier delegate. Every callback returns the number of
 * values it pushed and reports managed exceptions as Lua errors.
 */
using System;
using LuaInterface;
using UnityEngine;

public class GestureManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(GestureManager), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("__eq", new LuaCSFunction(GestureManagerWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// The four handler entries are events, not fields: their getters never return the current
		// delegate, and their setters only add or remove one handler per assignment.
		L.RegVar("CanRecognize", new LuaCSFunction(GestureManagerWrap.get_CanRecognize), new LuaCSFunction(GestureManagerWrap.set_CanRecognize));
		L.RegVar("DragHandler", new LuaCSFunction(GestureManagerWrap.get_DragHandler), new LuaCSFunction(GestureManagerWrap.set_DragHandler));
		L.RegVar("DragForPositionHandler", new LuaCSFunction(GestureManagerWrap.get_DragForPositionHandler), new LuaCSFunction(GestureManagerWrap.set_DragForPositionHandler));
		L.RegVar("SlideHandler", new LuaCSFunction(GestureManagerWrap.get_SlideHandler), new LuaCSFunction(GestureManagerWrap.set_SlideHandler));
		L.RegVar("PinchHandler", new LuaCSFunction(GestureManagerWrap.get_PinchHandler), new LuaCSFunction(GestureManagerWrap.set_PinchHandler));
		L.EndClass();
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
			// Unity's overloaded == applies, so a destroyed component compares equal to nil;
			// operands that are not UnityEngine.Object fail the cast and raise a Lua error.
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
	private static int get_CanRecognize(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GestureManager gestureManager = (GestureManager)obj;
			bool canRecognize = gestureManager.CanRecognize;
			LuaDLL.lua_pushboolean(L, canRecognize);
			result = 1;
		}
		catch (Exception e)
		{
			// A nil receiver leaves obj null; the cast still succeeds and the property read
			// throws, so this branch substitutes a nil-index message for the exception text.
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index CanRecognize on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DragHandler(IntPtr L)
	{
		// Nothing about the current subscribers reaches Lua; only an EventObject tagged with the
		// event's name is pushed, the starting point for the += and -= forms named in the setter's
		// error message.
		ToLua.Push(L, new EventObject("GestureManager.DragHandler"));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DragForPositionHandler(IntPtr L)
	{
		ToLua.Push(L, new EventObject("GestureManager.DragForPositionHandler"));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_SlideHandler(IntPtr L)
	{
		ToLua.Push(L, new EventObject("GestureManager.SlideHandler"));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_PinchHandler(IntPtr L)
	{
		ToLua.Push(L, new EventObject("GestureManager.PinchHandler"));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_CanRecognize(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GestureManager gestureManager = (GestureManager)obj;
			// Index 1 is the receiver and index 2 the value being assigned, which must be a Lua
			// boolean.
			bool canRecognize = LuaDLL.luaL_checkboolean(L, 2);
			gestureManager.CanRecognize = canRecognize;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index CanRecognize on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_DragHandler(IntPtr L)
	{
		int result;
		try
		{
			// Unlike the getters, the receiver goes through CheckObject, so nil or a wrong type
			// raises a Lua error before any subscription changes.
			GestureManager gestureManager = (GestureManager)ToLua.CheckObject(L, 1, typeof(GestureManager));
			EventObject eventObject;
			// Only userdata gets past this check, which is how an EventObject arrives; assigning a
			// plain function, nil or a number throws the message below, so the event cannot be
			// overwritten from Lua, and userdata of another type fails the cast and reaches the
			// catch.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "The event 'GestureManager.DragHandler' can only appear on the left hand side of += or -= when used outside of the type 'GestureManager'");
				return result;
			}
			// Add wraps the EventObject's Lua function in a new Action<Vector3> and appends it; an
			// op other than Add or Sub changes nothing and still returns 0.
			if (eventObject.op == EventOp.Add)
			{
				Action<Vector3> action = (Action<Vector3>)DelegateFactory.CreateDelegate(typeof(Action<Vector3>), eventObject.func);
				gestureManager.DragHandler += action;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				// Sub reads the live multicast delegate and walks its invocation list for the
				// first entry whose target is a LuaDelegate holding the same Lua function; the
				// break means one -= removes at most one entry. If the event has no subscribers
				// and the read yields null, GetInvocationList throws and the catch reports a Lua
				// error.
				Action<Vector3> action = (Action<Vector3>)LuaMisc.GetEventHandler(gestureManager, typeof(GestureManager), "DragHandler");
				Delegate[] invocationList = action.GetInvocationList();
				LuaState luaState = LuaState.Get(L);
				for (int i = 0; i < invocationList.Length; i++)
				{
					action = (Action<Vector3>)invocationList[i];
					LuaDelegate luaDelegate = action.Target as LuaDelegate;
					if (luaDelegate != null && luaDelegate.func == eventObject.func)
					{
						gestureManager.DragHandler -= action;
						// The removed delegate's own function reference is queued with
						// DelayDispose instead of being disposed on the spot.
						luaState.DelayDispose(luaDelegate.func);
						break;
					}
				}
				// The function that came in with the remove request served only as a comparison
				// key, so it is disposed here whether or not a match was found.
				eventObject.func.Dispose();
			}
			result = 0;
		}
		catch (Exception e)
		{
			// A null message lets the exception's own text become the Lua error.
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_DragForPositionHandler(IntPtr L)
	{
		int result;
		try
		{
			// Same add/remove protocol as set_DragHandler, applied to DragForPositionHandler with
			// Action<Vector3> delegates.
			GestureManager gestureManager = (GestureManager)ToLua.CheckObject(L, 1, typeof(GestureManager));
			EventObject eventObject;
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "The event 'GestureManager.DragForPositionHandler' can only appear on the left hand side of += or -= when used outside of the type 'GestureManager'");
				return result;
			}
			if (eventObject.op == EventOp.Add)
			{
				Action<Vector3> action = (Action<Vector3>)DelegateFactory.CreateDelegate(typeof(Action<Vector3>), eventObject.func);
				gestureManager.DragForPositionHandler += action;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				Action<Vector3> action = (Action<Vector3>)LuaMisc.GetEventHandler(gestureManager, typeof(GestureManager), "DragForPositionHandler");
				Delegate[] invocationList = action.GetInvocationList();
				LuaState luaState = LuaState.Get(L);
				for (int i = 0; i < invocationList.Length; i++)
				{
					action = (Action<Vector3>)invocationList[i];
					LuaDelegate luaDelegate = action.Target as LuaDelegate;
					// Entries whose target is not a LuaDelegate, such as handlers subscribed from
					// C#, are skipped and never removed here.
					if (luaDelegate != null && luaDelegate.func == eventObject.func)
					{
						gestureManager.DragForPositionHandler -= action;
						luaState.DelayDispose(luaDelegate.func);
						break;
					}
				}
				eventObject.func.Dispose();
			}
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_SlideHandler(IntPtr L)
	{
		int result;
		try
		{
			// Same protocol again; SlideHandler carries an int, so Lua functions are wrapped as
			// Action<int>.
			GestureManager gestureManager = (GestureManager)ToLua.CheckObject(L, 1, typeof(GestureManager));
			EventObject eventObject;
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "The event 'GestureManager.SlideHandler' can only appear on the left hand side of += or -= when used outside of the type 'GestureManager'");
				return result;
			}
			if (eventObject.op == EventOp.Add)
			{
				Action<int> action = (Action<int>)DelegateFactory.CreateDelegate(typeof(Action<int>), eventObject.func);
				gestureManager.SlideHandler += action;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				Action<int> action = (Action<int>)LuaMisc.GetEventHandler(gestureManager, typeof(GestureManager), "SlideHandler");
				Delegate[] invocationList = action.GetInvocationList();
				LuaState luaState = LuaState.Get(L);
				for (int i = 0; i < invocationList.Length; i++)
				{
					action = (Action<int>)invocationList[i];
					LuaDelegate luaDelegate = action.Target as LuaDelegate;
					if (luaDelegate != null && luaDelegate.func == eventObject.func)
					{
						gestureManager.SlideHandler -= action;
						luaState.DelayDispose(luaDelegate.func);
						break;
					}
				}
				eventObject.func.Dispose();
			}
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_PinchHandler(IntPtr L)
	{
		int result;
		try
		{
			// Same protocol for PinchHandler, whose delegates take a float.
			GestureManager gestureManager = (GestureManager)ToLua.CheckObject(L, 1, typeof(GestureManager));
			EventObject eventObject;
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "The event 'GestureManager.PinchHandler' can only appear on the left hand side of += or -= when used outside of the type 'GestureManager'");
				return result;
			}
			if (eventObject.op == EventOp.Add)
			{
				Action<float> action = (Action<float>)DelegateFactory.CreateDelegate(typeof(Action<float>), eventObject.func);
				gestureManager.PinchHandler += action;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				Action<float> action = (Action<float>)LuaMisc.GetEventHandler(gestureManager, typeof(GestureManager), "PinchHandler");
				Delegate[] invocationList = action.GetInvocationList();
				LuaState luaState = LuaState.Get(L);
				for (int i = 0; i < invocationList.Length; i++)
				{
					action = (Action<float>)invocationList[i];
					LuaDelegate luaDelegate = action.Target as LuaDelegate;
					if (luaDelegate != null && luaDelegate.func == eventObject.func)
					{
						gestureManager.PinchHandler -= action;
						luaState.DelayDispose(luaDelegate.func);
						break;
					}
				}
				eventObject.func.Dispose();
			}
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
}
