/// <summary>
/// Exposes NativeBridge's static methods to Lua as a static library table named NativeBridge, so
/// scripts call them as, for example, NativeBridge.MD5String(s). Register fills that table between
/// BeginStaticLibs and EndStaticLibs, mapping each Lua key to a private static callback of the same
/// name. Every callback follows one path: check the exact argument count, read and type-check each
/// Lua stack slot in order, call the matching NativeBridge method, push any result, and return how
/// many values it pushed (1 for a result, 0 for none). Exceptions from the argument checks or from
/// NativeBridge itself are caught and passed to toluaL_exception instead of escaping into native
/// code. Three callbacks (LoadQCAR, UnLoadQCAR and InitVuforia) take a callback argument and turn a
/// Lua function into an Action&lt;int&gt;.
/// </summary>
public class NativeBridgeWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// BeginStaticLibs opens the NativeBridge table, and each RegFunction below must sit
		// between it and EndStaticLibs so its entry is added to that table.
		L.BeginStaticLibs("NativeBridge");
		// The string is the key Lua code uses, so renaming it changes the script-side name without
		// touching the C# method; the explicit LuaCSFunction cast builds the delegate form the
		// LuaState accepts.
		L.RegFunction("GetLoadManager", (LuaInterface.LuaCSFunction)NativeBridgeWrap.GetLoadManager);
		L.RegFunction("GetUnityType", (LuaInterface.LuaCSFunction)NativeBridgeWrap.GetUnityType);
		L.RegFunction("GetUGUIType", (LuaInterface.LuaCSFunction)NativeBridgeWrap.GetUGUIType);
		L.RegFunction("RemoveComponentByName", (LuaInterface.LuaCSFunction)NativeBridgeWrap.RemoveComponentByName);
		L.RegFunction("IsRuntimeEnv", (LuaInterface.LuaCSFunction)NativeBridgeWrap.IsRuntimeEnv);
		L.RegFunction("SetLayerRecursively", (LuaInterface.LuaCSFunction)NativeBridgeWrap.SetLayerRecursively);
		L.RegFunction("GetChildrenRecursion", (LuaInterface.LuaCSFunction)NativeBridgeWrap.GetChildrenRecursion);
		L.RegFunction("ScreenRayCast", (LuaInterface.LuaCSFunction)NativeBridgeWrap.ScreenRayCast);
		L.RegFunction("MD5String", (LuaInterface.LuaCSFunction)NativeBridgeWrap.MD5String);
		L.RegFunction("GetAnimatCurrentStateInfoHash", (LuaInterface.LuaCSFunction)NativeBridgeWrap.GetAnimatCurrentStateInfoHash);
		// The Lua keys keep the C# spellings exactly, such as "Tiem" here and "Exisit" below, so
		// scripts must call them with those spellings.
		L.RegFunction("GetAnimatCurrentStateNormalizedTiem", (LuaInterface.LuaCSFunction)NativeBridgeWrap.GetAnimatCurrentStateNormalizedTiem);
		L.RegFunction("GameObjectInstantiateByParent", (LuaInterface.LuaCSFunction)NativeBridgeWrap.GameObjectInstantiateByParent);
		L.RegFunction("FindAllUITemplate", (LuaInterface.LuaCSFunction)NativeBridgeWrap.FindAllUITemplate);
		L.RegFunction("AddNewTemplate", (LuaInterface.LuaCSFunction)NativeBridgeWrap.AddNewTemplate);
		L.RegFunction("GetTrackTargetById", (LuaInterface.LuaCSFunction)NativeBridgeWrap.GetTrackTargetById);
		L.RegFunction("GetExisitAssetBundleAsset", (LuaInterface.LuaCSFunction)NativeBridgeWrap.GetExisitAssetBundleAsset);
		L.RegFunction("GetModelDelay", (LuaInterface.LuaCSFunction)NativeBridgeWrap.GetModelDelay);
		L.RegFunction("SwitchModelDelay", (LuaInterface.LuaCSFunction)NativeBridgeWrap.SwitchModelDelay);
		L.RegFunction("AddDropDownOption", (LuaInterface.LuaCSFunction)NativeBridgeWrap.AddDropDownOption);
		// The entries from LoadQCAR through SwitchFrontOrBackCamera form the camera group;
		// LoadQCAR, UnLoadQCAR and InitVuforia take a callback, SetVuforiaMaxImageTargetNum takes
		// a number, and the rest take no arguments.
		L.RegFunction("LoadQCAR", (LuaInterface.LuaCSFunction)NativeBridgeWrap.LoadQCAR);
		L.RegFunction("UnLoadQCAR", (LuaInterface.LuaCSFunction)NativeBridgeWrap.UnLoadQCAR);
		L.RegFunction("InitVuforia", (LuaInterface.LuaCSFunction)NativeBridgeWrap.InitVuforia);
		L.RegFunction("EnableVuforia", (LuaInterface.LuaCSFunction)NativeBridgeWrap.EnableVuforia);
		L.RegFunction("DisableVuforia", (LuaInterface.LuaCSFunction)NativeBridgeWrap.DisableVuforia);
		L.RegFunction("EnableVuforiaTracker", (LuaInterface.LuaCSFunction)NativeBridgeWrap.EnableVuforiaTracker);
		L.RegFunction("DisableVuforiaTracker", (LuaInterface.LuaCSFunction)NativeBridgeWrap.DisableVuforiaTracker);
		L.RegFunction("CameraAutoFocus", (LuaInterface.LuaCSFunction)NativeBridgeWrap.CameraAutoFocus);
		L.RegFunction("SetVuforiaMaxImageTargetNum", (LuaInterface.LuaCSFunction)NativeBridgeWrap.SetVuforiaMaxImageTargetNum);
		L.RegFunction("PauseVuforiaCamera", (LuaInterface.LuaCSFunction)NativeBridgeWrap.PauseVuforiaCamera);
		L.RegFunction("PlayVuforiaCamera", (LuaInterface.LuaCSFunction)NativeBridgeWrap.PlayVuforiaCamera);
		L.RegFunction("SwitchFrontOrBackCamera", (LuaInterface.LuaCSFunction)NativeBridgeWrap.SwitchFrontOrBackCamera);
		L.RegFunction("DisableRender", (LuaInterface.LuaCSFunction)NativeBridgeWrap.DisableRender);
		L.RegFunction("EnableRender", (LuaInterface.LuaCSFunction)NativeBridgeWrap.EnableRender);
		L.RegFunction("SetPartcileLoop", (LuaInterface.LuaCSFunction)NativeBridgeWrap.SetPartcileLoop);
		L.RegFunction("AddTextLink", (LuaInterface.LuaCSFunction)NativeBridgeWrap.AddTextLink);
		L.RegFunction("RemoveTextLink", (LuaInterface.LuaCSFunction)NativeBridgeWrap.RemoveTextLink);
		L.RegFunction("ResetScrollViewContent", (LuaInterface.LuaCSFunction)NativeBridgeWrap.ResetScrollViewContent);
		// EndStaticLibs closes the table opened by BeginStaticLibs and pairs with it.
		L.EndStaticLibs();
	}

	/// <summary>
	/// The attribute marks the method as a native callback, so ahead-of-time compiled platforms
	/// such as IL2CPP can hand it to the Lua runtime; every callback in this class carries it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetLoadManager(System.IntPtr L)
	{
		// result holds the number of values left on the Lua stack for the caller, or, after an
		// exception, whatever toluaL_exception returns.
		int result;

		try
		{
			// CheckArgsCount fails when the script passes any argument, so a call like
			// NativeBridge.GetLoadManager(x) is an error rather than the extra value being
			// ignored.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			AssetLoadManager loadManager = NativeBridge.GetLoadManager();
			LuaInterface.ToLua.Push(L, loadManager);
			// Exactly one value was pushed, so the Lua call returns the manager and nothing else.
			result = 1;
		}
		catch (System.Exception e)
		{
			// toluaL_exception turns the caught C# exception into an error for the calling Lua
			// script; its return value is passed back unchanged.
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetUnityType(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckString requires slot 1 to hold a string, which is then used as the type name.
			string name = LuaInterface.ToLua.CheckString(L, 1);
			System.Type o = NativeBridge.GetUnityType(name);
			// The System.Type from NativeBridge is pushed as a Lua-side object and is the call's
			// single result.
			LuaInterface.ToLua.Push(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetUGUIType(System.IntPtr L)
	{
		int result;

		try
		{
			// Same shape as GetUnityType, but the name goes to NativeBridge.GetUGUIType instead.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string name = LuaInterface.ToLua.CheckString(L, 1);
			System.Type o = NativeBridge.GetUGUIType(name);
			LuaInterface.ToLua.Push(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int RemoveComponentByName(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// CheckUnityObject fails unless slot 1 holds a GameObject; the double cast through
			// UnityEngine.Object then gives the result its concrete type.
			UnityEngine.GameObject go = (UnityEngine.GameObject)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			string name = LuaInterface.ToLua.CheckString(L, 2);
			NativeBridge.RemoveComponentByName(go, name);
			// Nothing is pushed, so the Lua call returns no values; the removal exists only as a
			// side effect on go.
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int IsRuntimeEnv(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			bool o = NativeBridge.IsRuntimeEnv();
			// lua_pushboolean pushes a native Lua boolean, so scripts can test the result directly
			// in an if.
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SetLayerRecursively(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject go = (UnityEngine.GameObject)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			// luaL_checknumber returns the Lua number as a double, and the int cast truncates
			// toward zero, so 8.7 becomes 8 and -0.5 becomes 0.
			int layer = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			NativeBridge.SetLayerRecursively(go, layer);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetChildrenRecursion(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Slot 1 must be a Transform here, unlike SetLayerRecursively, which takes a
			// GameObject.
			UnityEngine.Transform parent = (UnityEngine.Transform)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.Transform));
			string name = LuaInterface.ToLua.CheckString(L, 2);
			UnityEngine.Transform o = NativeBridge.GetChildrenRecursion(parent, name);
			// The Transform that NativeBridge returns for the name is pushed as the single result.
			LuaInterface.ToLua.Push(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int ScreenRayCast(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// ToVector3 converts the Lua value in slot 1 into a UnityEngine.Vector3 for the ray
			// cast.
			UnityEngine.Vector3 position = LuaInterface.ToLua.ToVector3(L, 1);
			// The same truncation as in SetLayerRecursively applies, so 5.9 reaches
			// NativeBridge.ScreenRayCast as 5.
			int layer = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			UnityEngine.GameObject o = NativeBridge.ScreenRayCast(position, layer);
			LuaInterface.ToLua.Push(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int MD5String(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string str = LuaInterface.ToLua.CheckString(L, 1);
			string o = NativeBridge.MD5String(str);
			// The result from NativeBridge.MD5String is pushed as a plain Lua string, not as a
			// wrapped object.
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetAnimatCurrentStateInfoHash(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.Animator animator = (UnityEngine.Animator)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.Animator));
			int currentStateInfoHash = NativeBridge.GetAnimatCurrentStateInfoHash(animator);
			// lua_pushinteger pushes the int hash as a Lua integer, and negative hashes keep their
			// sign.
			LuaInterface.LuaDLL.lua_pushinteger(L, currentStateInfoHash);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetAnimatCurrentStateNormalizedTiem(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.Animator animator = (UnityEngine.Animator)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.Animator));
			float currentStateNormalizedTiem = NativeBridge.GetAnimatCurrentStateNormalizedTiem(animator);
			// The float is widened to a double for lua_pushnumber, a widening that is exact, so
			// 0.25 reaches Lua as 0.25.
			LuaInterface.LuaDLL.lua_pushnumber(L, currentStateNormalizedTiem);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GameObjectInstantiateByParent(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Slot 1 accepts any UnityEngine.Object, while slot 2 must be a Transform, so the
			// order of the two arguments matters.
			UnityEngine.Object asset = LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.Object));
			UnityEngine.Transform parent = (UnityEngine.Transform)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
			UnityEngine.GameObject o = NativeBridge.GameObjectInstantiateByParent(asset, parent);
			LuaInterface.ToLua.Push(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int FindAllUITemplate(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			System.Collections.Generic.List<UITemplateFlag> o = NativeBridge.FindAllUITemplate();
			// The list is pushed as a C# object with PushObject, not converted to a Lua table.
			// Scripts read it through the List<UITemplateFlag> binding: list.Count, list:get_Item(i).
			LuaInterface.ToLua.PushObject(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int AddNewTemplate(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Both arguments must be strings, in this order: templateName first, then
			// templateFlag.
			string templateName = LuaInterface.ToLua.CheckString(L, 1);
			string templateFlag = LuaInterface.ToLua.CheckString(L, 2);
			UnityEngine.GameObject o = NativeBridge.AddNewTemplate(templateName, templateFlag);
			// The GameObject returned by NativeBridge.AddNewTemplate is the call's single result.
			LuaInterface.ToLua.Push(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetTrackTargetById(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The single string argument is passed to NativeBridge.GetTrackTargetById as it is,
			// and the GameObject it returns is pushed.
			string path = LuaInterface.ToLua.CheckString(L, 1);
			UnityEngine.GameObject o = NativeBridge.GetTrackTargetById(path);
			LuaInterface.ToLua.Push(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetExisitAssetBundleAsset(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Two strings are required in order, path first and assetName second; swapping them in
			// a script swaps their meaning.
			string path = LuaInterface.ToLua.CheckString(L, 1);
			string assetName = LuaInterface.ToLua.CheckString(L, 2);
			UnityEngine.Object o = NativeBridge.GetExisitAssetBundleAsset(path, assetName);
			// The object found by NativeBridge is pushed as the single return value.
			LuaInterface.ToLua.Push(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetModelDelay(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.GameObject model = (UnityEngine.GameObject)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			float modelDelay = NativeBridge.GetModelDelay(model);
			// As with the animator time, the float is widened exactly to a double before it is
			// pushed.
			LuaInterface.LuaDLL.lua_pushnumber(L, modelDelay);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SwitchModelDelay(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject model = (UnityEngine.GameObject)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			// luaL_checkboolean reads slot 2 as a boolean flag, which is forwarded as isUserd.
			bool isUserd = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			NativeBridge.SwitchModelDelay(model, isUserd);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int AddDropDownOption(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Slot 1 must be the UnityEngine.UI.Dropdown component itself, not the GameObject that
			// carries it.
			UnityEngine.UI.Dropdown dropdown = (UnityEngine.UI.Dropdown)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.UI.Dropdown));
			string optionName = LuaInterface.ToLua.CheckString(L, 2);
			NativeBridge.AddDropDownOption(dropdown, optionName);
			// The option is added only as a side effect on the dropdown, so nothing is returned to
			// Lua.
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadQCAR(System.IntPtr L)
	{
		int result;

		try
		{
			// All three arguments are required, in this order: data file name, key, then the
			// callback.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			string dataFileName = LuaInterface.ToLua.CheckString(L, 1);
			string key = LuaInterface.ToLua.CheckString(L, 2);
			// callback starts out null and is replaced by whichever branch below matches the type
			// of slot 3.
			System.Action<int> callback = default(System.Action<int>);
			// lua_type inspects slot 3 without converting it, and the result picks how the
			// callback is read.
			LuaInterface.LuaTypes funcType = LuaInterface.LuaDLL.lua_type(L, 3);

			if (funcType != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				// Any value other than a Lua function goes through CheckObject, which must yield a
				// C# Action<int>, such as a delegate created on the C# side and handed to Lua
				// earlier.
				callback = (System.Action<int>)LuaInterface.ToLua.CheckObject(L, 3, typeof(System.Action<int>));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 3);
				// A Lua function is wrapped by DelegateFactory into an Action<int>, so when
				// NativeBridge later invokes it with an int, the Lua function runs with that
				// number; the as cast gives null if the factory returns another delegate type.
				callback = DelegateFactory.CreateDelegate(typeof(System.Action<int>), func) as System.Action<int>;
			}

			// The callback is handed on to NativeBridge and is not invoked here, so nothing is
			// pushed and the call returns 0.
			NativeBridge.LoadQCAR(dataFileName, key, callback);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int UnLoadQCAR(System.IntPtr L)
	{
		int result;

		try
		{
			// Two arguments are required: the data file name, then the callback.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string dataFileName = LuaInterface.ToLua.CheckString(L, 1);
			System.Action<int> callback = default(System.Action<int>);
			LuaInterface.LuaTypes funcType = LuaInterface.LuaDLL.lua_type(L, 2);

			// Same callback handling as LoadQCAR, reading from slot 2 instead of slot 3.
			if (funcType != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				callback = (System.Action<int>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Action<int>));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				callback = DelegateFactory.CreateDelegate(typeof(System.Action<int>), func) as System.Action<int>;
			}

			NativeBridge.UnLoadQCAR(dataFileName, callback);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int InitVuforia(System.IntPtr L)
	{
		int result;

		try
		{
			// The callback is the only argument, read from slot 1 with the same
			// function-or-delegate check.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.Action<int> callback = default(System.Action<int>);
			LuaInterface.LuaTypes funcType = LuaInterface.LuaDLL.lua_type(L, 1);

			if (funcType != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				callback = (System.Action<int>)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Action<int>));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 1);
				callback = DelegateFactory.CreateDelegate(typeof(System.Action<int>), func) as System.Action<int>;
			}

			// NativeBridge.InitVuforia receives the callback, and this wrapper returns no values.
			NativeBridge.InitVuforia(callback);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int EnableVuforia(System.IntPtr L)
	{
		int result;

		try
		{
			// The commands that take no arguments, from here through SwitchFrontOrBackCamera
			// (except SetVuforiaMaxImageTargetNum), share this shape: they reject any argument,
			// call NativeBridge and return 0.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			NativeBridge.EnableVuforia();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int DisableVuforia(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// Counterpart of EnableVuforia, with the same zero-argument check.
			NativeBridge.DisableVuforia();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int EnableVuforiaTracker(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			NativeBridge.EnableVuforiaTracker();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int DisableVuforiaTracker(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// Counterpart of EnableVuforiaTracker, with the same zero-argument check.
			NativeBridge.DisableVuforiaTracker();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int CameraAutoFocus(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// This wrapper passes no focus mode or other parameter; the call carries none.
			NativeBridge.CameraAutoFocus();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SetVuforiaMaxImageTargetNum(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The number is truncated toward zero, so 2.9 passes 2 to
			// NativeBridge.SetVuforiaMaxImageTargetNum.
			int num = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			NativeBridge.SetVuforiaMaxImageTargetNum(num);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PauseVuforiaCamera(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// Counterpart of PlayVuforiaCamera below; each forwards to NativeBridge with no
			// arguments.
			NativeBridge.PauseVuforiaCamera();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PlayVuforiaCamera(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			NativeBridge.PlayVuforiaCamera();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SwitchFrontOrBackCamera(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// No direction argument is accepted, so the choice of camera is made entirely inside
			// NativeBridge.SwitchFrontOrBackCamera.
			NativeBridge.SwitchFrontOrBackCamera();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int DisableRender(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject instance = (UnityEngine.GameObject)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			// del is a required boolean passed straight to NativeBridge.DisableRender, and this
			// wrapper gives it no meaning of its own.
			bool del = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			NativeBridge.DisableRender(instance, del);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int EnableRender(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject instance = (UnityEngine.GameObject)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			// Same two-argument shape as DisableRender, but forwarding to
			// NativeBridge.EnableRender.
			bool del = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			NativeBridge.EnableRender(instance, del);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SetPartcileLoop(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			UnityEngine.GameObject instance = (UnityEngine.GameObject)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			// Both flags are required booleans, in the order isLoop then isPlayOnAwake, so
			// swapping them in a script swaps their effect.
			bool isLoop = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			bool isPlayOnAwake = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
			NativeBridge.SetPartcileLoop(instance, isLoop, isPlayOnAwake);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int AddTextLink(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.UI.Text text = (UnityEngine.UI.Text)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.UI.Text));
			// The second argument is a string naming a Lua function, not the function itself, and
			// only that name is passed to NativeBridge.AddTextLink.
			string luaFunName = LuaInterface.ToLua.CheckString(L, 2);
			NativeBridge.AddTextLink(text, luaFunName);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int RemoveTextLink(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.UI.Text text = (UnityEngine.UI.Text)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.UI.Text));
			// Only the Text component is needed to remove what AddTextLink added; no function name
			// is taken.
			NativeBridge.RemoveTextLink(text);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int ResetScrollViewContent(System.IntPtr L)
	{
		int result;

		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Both slots must hold GameObjects, view in slot 1 and content in slot 2, so the order
			// of the arguments matters.
			UnityEngine.GameObject view = (UnityEngine.GameObject)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			UnityEngine.GameObject content = (UnityEngine.GameObject)(UnityEngine.Object)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			NativeBridge.ResetScrollViewContent(view, content);
			// The reset happens only as a side effect, so the Lua call returns no values.
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}

		return result;
	}
}
