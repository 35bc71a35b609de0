/// <summary>
/// Exposes the DOTweenAnimationType enum to Lua scripts through the ToLua binding layer. Register
/// builds an enum table in which each named member is a read-only field whose getter pushes the
/// matching enum value. It also adds an IntToEnum function that turns a Lua number into the enum.
/// Every callback is static and takes only the raw Lua state pointer, so no state is shared between
/// calls; each leaves its result on the Lua stack and returns how many values it pushed. Register
/// must run on a LuaState before Lua code can read any of these members.
/// </summary>
public class DG_Tweening_Core_DOTweenAnimationTypeWrap
{
	/// <summary>
	/// Called during binding setup for a LuaState. Every member registration sits between the
	/// BeginEnum and EndEnum calls, so new members belong inside that pair.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// Opens the enum table that the following RegVar and RegFunction calls fill, tied to
		// DOTweenAnimationType by the type passed in.
		L.BeginEnum(typeof(DG.Tweening.Core.DOTweenAnimationType));
		// The second delegate is the setter; passing null registers no setter, so the field can be
		// read from Lua but not written through this binding. The string is the name Lua sees and
		// must stay paired with the getter that pushes the matching value.
		L.RegVar("None", (LuaInterface.LuaCSFunction)get_None, null);
		L.RegVar("Move", (LuaInterface.LuaCSFunction)get_Move, null);
		L.RegVar("LocalMove", (LuaInterface.LuaCSFunction)get_LocalMove, null);
		L.RegVar("Rotate", (LuaInterface.LuaCSFunction)get_Rotate, null);
		L.RegVar("LocalRotate", (LuaInterface.LuaCSFunction)get_LocalRotate, null);
		L.RegVar("Scale", (LuaInterface.LuaCSFunction)get_Scale, null);
		L.RegVar("Color", (LuaInterface.LuaCSFunction)get_Color, null);
		L.RegVar("Fade", (LuaInterface.LuaCSFunction)get_Fade, null);
		L.RegVar("Text", (LuaInterface.LuaCSFunction)get_Text, null);
		L.RegVar("PunchPosition", (LuaInterface.LuaCSFunction)get_PunchPosition, null);
		L.RegVar("PunchRotation", (LuaInterface.LuaCSFunction)get_PunchRotation, null);
		L.RegVar("PunchScale", (LuaInterface.LuaCSFunction)get_PunchScale, null);
		L.RegVar("ShakePosition", (LuaInterface.LuaCSFunction)get_ShakePosition, null);
		L.RegVar("ShakeRotation", (LuaInterface.LuaCSFunction)get_ShakeRotation, null);
		L.RegVar("ShakeScale", (LuaInterface.LuaCSFunction)get_ShakeScale, null);
		// Camera members follow the same pattern. An enum member added in C# stays invisible to
		// Lua until it gets its own RegVar line and getter here.
		L.RegVar("CameraAspect", (LuaInterface.LuaCSFunction)get_CameraAspect, null);
		L.RegVar("CameraBackgroundColor", (LuaInterface.LuaCSFunction)get_CameraBackgroundColor, null);
		L.RegVar("CameraFieldOfView", (LuaInterface.LuaCSFunction)get_CameraFieldOfView, null);
		L.RegVar("CameraOrthoSize", (LuaInterface.LuaCSFunction)get_CameraOrthoSize, null);
		L.RegVar("CameraPixelRect", (LuaInterface.LuaCSFunction)get_CameraPixelRect, null);
		L.RegVar("CameraRect", (LuaInterface.LuaCSFunction)get_CameraRect, null);
		// Registered as a function rather than a field, so Lua calls it with an argument instead
		// of reading it.
		L.RegFunction("IntToEnum", (LuaInterface.LuaCSFunction)IntToEnum);
		// Ends the enum block begun by BeginEnum and must stay paired with that call.
		L.EndEnum();
	}

	/// <summary>
	/// The attribute marks a static method as a callback that native Lua code can invoke, which
	/// ahead-of-time compiled Mono builds need for methods passed as LuaCSFunction; every getter
	/// below carries it for the same reason.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_None(System.IntPtr L)
	{
		// Casting to System.Enum selects the Push overload for enum values rather than an integer
		// one, so Lua receives the enum value itself.
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.None);
		// Tells Lua how many results were pushed onto the stack; each getter pushes exactly one.
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Move(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.Move);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_LocalMove(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.LocalMove);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Rotate(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.Rotate);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_LocalRotate(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.LocalRotate);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Scale(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.Scale);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Color(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.Color);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Fade(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.Fade);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Text(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.Text);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_PunchPosition(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.PunchPosition);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_PunchRotation(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.PunchRotation);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_PunchScale(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.PunchScale);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_ShakePosition(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.ShakePosition);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_ShakeRotation(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.ShakeRotation);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_ShakeScale(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.ShakeScale);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_CameraAspect(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.CameraAspect);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_CameraBackgroundColor(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.CameraBackgroundColor);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_CameraFieldOfView(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.CameraFieldOfView);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_CameraOrthoSize(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.CameraOrthoSize);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_CameraPixelRect(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.CameraPixelRect);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_CameraRect(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, (System.Enum)DG.Tweening.Core.DOTweenAnimationType.CameraRect);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int IntToEnum(System.IntPtr L)
	{
		// Reads the first Lua argument as a double and truncates toward zero, so 2.7 becomes 2 and
		// -1.5 becomes -1. Under standard lua_tonumber behavior, an argument that is not a number
		// reads as 0.
		int arg0 = (int)LuaInterface.LuaDLL.lua_tonumber(L, 1);
		// The C# cast accepts any int, including one with no named member: 2 gives whichever
		// member has underlying value 2, while a number outside the defined set is carried through
		// as that raw value.
		DG.Tweening.Core.DOTweenAnimationType o = (DG.Tweening.Core.DOTweenAnimationType)arg0;
		// Uses the same Enum overload as the getters, so Lua gets the same kind of value whether
		// it reads a field or calls IntToEnum.
		LuaInterface.ToLua.Push(L, (System.Enum)o);
		// One result is left on the stack, matching the getters.
		return 1;
	}
}
