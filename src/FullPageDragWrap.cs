/*
 * Exposes a FullPageDrag component to Lua scripts through ToLua, so scripts can call four of its
 * methods and read or write its fields as Lua members. Register runs against a LuaState and binds
 * each Lua-visible name to one of the static callbacks below. After that, Lua calls reach those
 * callbacks with only a raw state pointer. Each callback reads its arguments from the Lua stack,
 * with the component at index 1. It then forwards to the component, pushes any result and returns
 * how many values it pushed, and it turns any exception into a Lua error.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds no state of its own; everything the Lua side needs is reached through the static callbacks
/// that Register installs.
/// </summary>
public class FullPageDragWrap
{
	public FullPageDragWrap()
	{
	}

	/// <summary>
	/// Every RegFunction and RegVar call has to sit between BeginClass and EndClass, because they
	/// add entries to the class table that BeginClass opens and EndClass closes.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Naming MonoBehaviour as the base lets Lua reach members not registered here, such as
		// inherited component members, through the base class binding.
		L.BeginClass(typeof(FullPageDrag), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("SetMainPageMaxHeight", new LuaCSFunction(SetMainPageMaxHeight));
		L.RegFunction("SetDetailPageMaxHeight", new LuaCSFunction(SetDetailPageMaxHeight));
		L.RegFunction("isDropdown", new LuaCSFunction(isDropdown));
		L.RegFunction("isUpdateCompleted", new LuaCSFunction(isUpdateCompleted));
		// Lua's equality operator on two wrapped components is routed to op_Equality, so they
		// compare by UnityEngine.Object equality rather than by the identity of the Lua values.
		L.RegFunction("__eq", new LuaCSFunction(op_Equality));
		// The shared ToLua helper handles string conversion, so this type needs no callback of its
		// own for it.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Each RegVar pairs a getter and a setter: reading obj.MainPageRect in Lua runs
		// get_MainPageRect, and assigning to it runs set_MainPageRect.
		L.RegVar("MainPageRect", new LuaCSFunction(get_MainPageRect), new LuaCSFunction(set_MainPageRect));
		L.RegVar("DetailPageRect", new LuaCSFunction(get_DetailPageRect), new LuaCSFunction(set_DetailPageRect));
		L.RegVar("dotctrl", new LuaCSFunction(get_dotctrl), new LuaCSFunction(set_dotctrl));
		L.RegVar("ssr", new LuaCSFunction(get_ssr), new LuaCSFunction(set_ssr));
		L.RegVar("textTest", new LuaCSFunction(get_textTest), new LuaCSFunction(set_textTest));
		L.RegVar("btnTextTest", new LuaCSFunction(get_btnTextTest), new LuaCSFunction(set_btnTextTest));
		L.RegVar("MinSceen", new LuaCSFunction(get_MinSceen), new LuaCSFunction(set_MinSceen));
		L.RegVar("MaxSceen", new LuaCSFunction(get_MaxSceen), new LuaCSFunction(set_MaxSceen));
		L.RegVar("Horizontal", new LuaCSFunction(get_Horizontal), new LuaCSFunction(set_Horizontal));
		L.RegVar("Vertical", new LuaCSFunction(get_Vertical), new LuaCSFunction(set_Vertical));
		L.RegVar("IsFullScroll", new LuaCSFunction(get_IsFullScroll), new LuaCSFunction(set_IsFullScroll));
		L.RegVar("IsDetailScroll", new LuaCSFunction(get_IsDetailScroll), new LuaCSFunction(set_IsDetailScroll));
		L.RegVar("_isUpdateCompleted", new LuaCSFunction(get__isUpdateCompleted), new LuaCSFunction(set__isUpdateCompleted));
		L.RegVar("scrolllimit", new LuaCSFunction(get_scrolllimit), new LuaCSFunction(set_scrolllimit));
		// Delta has no setter registered, so Lua scripts can read it but have no path through this
		// binding to change it.
		L.RegVar("Delta", new LuaCSFunction(get_Delta), null);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the method as a callback handed to native Lua, which ahead-of-time
	/// compiled platforms need before a static method can be passed as a function pointer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetMainPageMaxHeight(IntPtr L)
	{
		try
		{
			// Exactly three stack slots are required: the component plus two numbers. A dot call
			// that omits self, such as drag.SetMainPageMaxHeight(0.5, 800), gives only two and
			// fails here.
			ToLua.CheckArgsCount(L, 3);
			FullPageDrag fullPageDrag = (FullPageDrag)ToLua.CheckObject(L, 1, typeof(FullPageDrag));
			// luaL_checknumber yields a double and the cast narrows it: 0.1 becomes the nearest
			// float, and a value beyond float range such as 1e40 becomes infinity.
			float middlePoint = (float)LuaDLL.luaL_checknumber(L, 2);
			float maxHeight = (float)LuaDLL.luaL_checknumber(L, 3);
			fullPageDrag.SetMainPageMaxHeight(middlePoint, maxHeight);
			// Returning 0 tells Lua that nothing was pushed, so the call evaluates to no value in
			// the script.
			return 0;
		}
		catch (Exception e)
		{
			// Turns the exception into a Lua error for the calling script instead of letting it
			// unwind out of a callback that native code invoked.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetDetailPageMaxHeight(IntPtr L)
	{
		try
		{
			// Only the receiver is expected, so passing any extra argument makes the count check
			// fail.
			ToLua.CheckArgsCount(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)ToLua.CheckObject(L, 1, typeof(FullPageDrag));
			fullPageDrag.SetDetailPageMaxHeight();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int isDropdown(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)ToLua.CheckObject(L, 1, typeof(FullPageDrag));
			// The component's answer is pushed as a Lua boolean, and returning 1 hands exactly
			// that one value back to the script.
			bool b = fullPageDrag.isDropdown();
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int isUpdateCompleted(IntPtr L)
	{
		try
		{
			// Takes the receiver and one boolean and pushes nothing back. Despite its name, this
			// call returns no value to Lua; the field exposed as _isUpdateCompleted is the
			// readable counterpart.
			ToLua.CheckArgsCount(L, 2);
			FullPageDrag fullPageDrag = (FullPageDrag)ToLua.CheckObject(L, 1, typeof(FullPageDrag));
			// Slot 2 is read as the boolean that is passed straight to the component method.
			bool b = LuaDLL.luaL_checkboolean(L, 2);
			fullPageDrag.isUpdateCompleted(b);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check. If either slot holds a value that is not a Unity
			// object, the cast throws, and the catch turns that into a Lua error.
			UnityEngine.Object object2 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object object3 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// The UnityEngine.Object operator is used here, not plain reference equality, so a
			// destroyed component compares equal to null.
			bool b = object2 == object3;
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_MainPageRect(IntPtr L)
	{
		// obj is declared outside the try so the catch can tell whether the failure came from a
		// nil receiver.
		object obj = null;
		try
		{
			// ToObject performs no type check. A userdata of the wrong type fails at the cast
			// below, while nil gives null and fails when the property is read.
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			UnityEngine.RectTransform rectTransform = fullPageDrag.MainPageRect;
			// The cast to UnityEngine.Object selects the Push overload for Unity objects. The same
			// path is used for every component-typed field below.
			ToLua.Push(L, (UnityEngine.Object)rectTransform);
			return 1;
		}
		catch (Exception e)
		{
			// Suppose slot 1 held nil, as when a script reads MainPageRect from a nil variable.
			// The resulting NullReferenceException is then reported as an index-on-nil message.
			// Any other failure keeps the exception's own message.
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index MainPageRect on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DetailPageRect(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			UnityEngine.RectTransform rectTransform = fullPageDrag.DetailPageRect;
			ToLua.Push(L, (UnityEngine.Object)rectTransform);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index DetailPageRect on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_dotctrl(IntPtr L)
	{
		object obj = null;
		try
		{
			// The pattern matches the other getters: slot 1 is the receiver, and a nil receiver
			// produces the index-on-nil message in the catch.
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			DotInstanceControl dotInstanceControl = fullPageDrag.dotctrl;
			ToLua.Push(L, (UnityEngine.Object)dotInstanceControl);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index dotctrl on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ssr(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			// The field value is pushed as it stands. If it is unassigned, Lua receives whatever
			// ToLua pushes for a null Unity object.
			ScrollSnapRect scrollSnapRect = fullPageDrag.ssr;
			ToLua.Push(L, (UnityEngine.Object)scrollSnapRect);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index ssr on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_textTest(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			UnityEngine.UI.Text text = fullPageDrag.textTest;
			ToLua.Push(L, (UnityEngine.Object)text);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index textTest on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_btnTextTest(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			UnityEngine.UI.Text text = fullPageDrag.btnTextTest;
			ToLua.Push(L, (UnityEngine.Object)text);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index btnTextTest on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_MinSceen(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			float minSceen = fullPageDrag.MinSceen;
			// The float widens to a Lua number without loss, so a script reading MinSceen sees
			// exactly the stored value.
			LuaDLL.lua_pushnumber(L, minSceen);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index MinSceen on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_MaxSceen(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			float maxSceen = fullPageDrag.MaxSceen;
			LuaDLL.lua_pushnumber(L, maxSceen);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index MaxSceen on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Horizontal(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			// Horizontal is pushed as a Lua boolean, so scripts can test it directly in
			// conditions.
			bool horizontal = fullPageDrag.Horizontal;
			LuaDLL.lua_pushboolean(L, horizontal);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index Horizontal on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Vertical(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			bool vertical = fullPageDrag.Vertical;
			LuaDLL.lua_pushboolean(L, vertical);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index Vertical on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_IsFullScroll(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			bool isFullScroll = fullPageDrag.IsFullScroll;
			LuaDLL.lua_pushboolean(L, isFullScroll);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index IsFullScroll on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_IsDetailScroll(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			bool isDetailScroll = fullPageDrag.IsDetailScroll;
			LuaDLL.lua_pushboolean(L, isDetailScroll);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index IsDetailScroll on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get__isUpdateCompleted(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			// Reads the field directly, bypassing the isUpdateCompleted method registered above,
			// which takes an argument and returns nothing.
			bool _isUpdateCompleted = fullPageDrag._isUpdateCompleted;
			LuaDLL.lua_pushboolean(L, _isUpdateCompleted);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index _isUpdateCompleted on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_scrolllimit(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			// scrolllimit is pushed as a Lua number; the matching setter narrows incoming numbers
			// back to float.
			float scrolllimit = fullPageDrag.scrolllimit;
			LuaDLL.lua_pushnumber(L, scrolllimit);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index scrolllimit on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Delta(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			UnityEngine.Vector2 delta = fullPageDrag.Delta;
			// Delta is a Vector2 value, so it goes through the Vector2 overload of Push instead of
			// the Unity-object path used for the component fields.
			ToLua.Push(L, delta);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index Delta on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_MainPageRect(IntPtr L)
	{
		// Setters share one pattern: slot 1 is the receiver and slot 2 the assigned value, the
		// order in which Lua supplies them for obj.field = value.
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			// Slot 2 is checked against RectTransform. Passing a different component type raises
			// an error before the field is touched, so a failed assignment leaves the old value in
			// place.
			UnityEngine.RectTransform mainPageRect = (UnityEngine.RectTransform)(object)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.RectTransform));
			fullPageDrag.MainPageRect = mainPageRect;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index MainPageRect on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_DetailPageRect(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			// The detail page reference is replaced only after the type check on slot 2 succeeds.
			// A nil receiver still fails at the assignment and is reported as index-on-nil.
			UnityEngine.RectTransform detailPageRect = (UnityEngine.RectTransform)(object)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.RectTransform));
			fullPageDrag.DetailPageRect = detailPageRect;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index DetailPageRect on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_dotctrl(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			// The value must be a DotInstanceControl; any other Unity object at slot 2 is rejected
			// by the check.
			DotInstanceControl dotInstanceControl = (DotInstanceControl)(object)ToLua.CheckUnityObject(L, 2, typeof(DotInstanceControl));
			fullPageDrag.dotctrl = dotInstanceControl;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index dotctrl on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ssr(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			// The type check happens before assignment, so a failing call leaves ssr unchanged.
			ScrollSnapRect scrollSnapRect = (ScrollSnapRect)(object)ToLua.CheckUnityObject(L, 2, typeof(ScrollSnapRect));
			fullPageDrag.ssr = scrollSnapRect;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index ssr on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_textTest(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			// textTest and btnTextTest both take UnityEngine.UI.Text, so the same check guards
			// both setters.
			UnityEngine.UI.Text text = (UnityEngine.UI.Text)(object)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.UI.Text));
			fullPageDrag.textTest = text;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index textTest on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_btnTextTest(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			UnityEngine.UI.Text btnTextTest = (UnityEngine.UI.Text)(object)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.UI.Text));
			fullPageDrag.btnTextTest = btnTextTest;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index btnTextTest on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_MinSceen(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			// The same double-to-float narrowing as in SetMainPageMaxHeight applies, so a script
			// may read back a slightly different number than it wrote.
			float minSceen = (float)LuaDLL.luaL_checknumber(L, 2);
			fullPageDrag.MinSceen = minSceen;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index MinSceen on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_MaxSceen(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			// MaxSceen is set independently of MinSceen; nothing here checks how the two relate.
			float maxSceen = (float)LuaDLL.luaL_checknumber(L, 2);
			fullPageDrag.MaxSceen = maxSceen;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index MaxSceen on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_Horizontal(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			// The new flag comes from slot 2 and is stored on the component as is.
			bool horizontal = LuaDLL.luaL_checkboolean(L, 2);
			fullPageDrag.Horizontal = horizontal;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index Horizontal on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_Vertical(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			bool vertical = LuaDLL.luaL_checkboolean(L, 2);
			fullPageDrag.Vertical = vertical;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index Vertical on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_IsFullScroll(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			// Writes the field directly; nothing in this binding runs any component logic as a
			// side effect of the assignment.
			bool flag = LuaDLL.luaL_checkboolean(L, 2);
			fullPageDrag.IsFullScroll = flag;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index IsFullScroll on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_IsDetailScroll(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			bool isDetailScroll = LuaDLL.luaL_checkboolean(L, 2);
			fullPageDrag.IsDetailScroll = isDetailScroll;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index IsDetailScroll on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set__isUpdateCompleted(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			bool _isUpdateCompleted = LuaDLL.luaL_checkboolean(L, 2);
			// Writes the field directly, without going through the isUpdateCompleted method that
			// Lua can also call.
			fullPageDrag._isUpdateCompleted = _isUpdateCompleted;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index _isUpdateCompleted on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_scrolllimit(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			FullPageDrag fullPageDrag = (FullPageDrag)obj;
			// The last setter follows the same narrowing and nil-receiver handling as the other
			// numeric fields.
			float scrolllimit = (float)LuaDLL.luaL_checknumber(L, 2);
			fullPageDrag.scrolllimit = scrolllimit;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index scrolllimit on a nil value" : e.Message);
		}
	}
}
