/// <summary>
/// Exposes ARRecord, a UnityEngine.MonoBehaviour, to Lua scripts through the tolua binding.
/// Register declares the class on a LuaState and maps each Lua-visible name to one of the static
/// callbacks below. Each callback reads its arguments from the Lua stack behind the raw state
/// pointer, calls the matching ARRecord member, pushes any result and returns how many values it
/// pushed. Every callback except the four event getters catches exceptions and hands them to
/// toluaL_exception, which turns them into Lua errors. Field accessors read or write ARRecord
/// fields directly. The four event accessors let Lua add and remove handlers with the `obj.Event =
/// obj.Event + f` and `obj.Event = obj.Event - f` pattern, by wrapping Lua functions in delegates.
/// </summary>
public class ARRecordWrap
{
	/// <summary>
	/// The constructor does nothing. Every member is static, and all state lives in the LuaState
	/// and the ARRecord instances.
	/// </summary>
	public ARRecordWrap()
	{
	}
	/// <summary>
	/// Must run on a LuaState before any script there uses ARRecord. BeginClass opens the class
	/// with UnityEngine.MonoBehaviour given as its base type. Every RegFunction and RegVar call has
	/// to fall between BeginClass and EndClass so that it is recorded on this class.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(ARRecord), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("ResetParames", ResetParames);
		L.RegFunction("RecordeGif", RecordeGif);
		L.RegFunction("SaveGif", SaveGif);
		L.RegFunction("PrematureEnding", PrematureEnding);
		L.RegFunction("SetMaxTime", SetMaxTime);
		L.RegFunction("SetupRecord", SetupRecord);
		L.RegFunction("ClearBuffer", ClearBuffer);
		L.RegFunction("GetLastFilePath", GetLastFilePath);
		L.RegFunction("AddWatermark", AddWatermark);
		// __eq is the Lua equality metamethod. It is bound to op_Equality so that == in Lua goes
		// through Unity's object comparison. __tostring uses tolua's shared helper instead of a
		// callback in this class.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// RegVar pairs a getter and a setter for each name. A Lua read such as obj.width calls
		// get_width with the instance at stack index 1. A write calls set_width with the new value
		// at index 2.
		L.RegVar("frames", get_frames, set_frames);
		L.RegVar("gifImage", get_gifImage, set_gifImage);
		L.RegVar("waterMarkSrouceText", get_waterMarkSrouceText, set_waterMarkSrouceText);
		L.RegVar("frameRate", get_frameRate, set_frameRate);
		L.RegVar("width", get_width, set_width);
		L.RegVar("height", get_height, set_height);
		L.RegVar("autoAsspect", get_autoAsspect, set_autoAsspect);
		L.RegVar("repeat", get_repeat, set_repeat);
		L.RegVar("compressQuality", get_compressQuality, set_compressQuality);
		// Events are registered as variables too. Reading one yields an EventObject from a get_
		// callback, and assigning the combined value back reaches the set_ callback that adds or
		// removes a handler.
		L.RegVar("RecordDoneEvent", get_RecordDoneEvent, set_RecordDoneEvent);
		L.RegVar("PreprocessingEvent", get_PreprocessingEvent, set_PreprocessingEvent);
		L.RegVar("FileSavedEvent", get_FileSavedEvent, set_FileSavedEvent);
		L.RegVar("FileSaveProcessEvent", get_FileSaveProcessEvent, set_FileSaveProcessEvent);
		L.EndClass();
	}
	/// <summary>
	/// Lua callbacks receive the raw state pointer and return the number of results they pushed,
	/// which is zero here because ResetParames returns nothing. CheckArgsCount(L, 1) accepts only
	/// the instance, so the call must use colon syntax, obj:ResetParames(), with no extra
	/// arguments.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ResetParames(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckObject rejects a nil or non-ARRecord value at index 1, and the rejection ends
			// up in the catch below. The field accessors further down use the looser ToObject
			// instead.
			ARRecord aRRecord = (ARRecord)LuaInterface.ToLua.CheckObject(L, 1, typeof(ARRecord));
			aRRecord.ResetParames();
			result = 0;
		}
		catch (System.Exception e)
		{
			// The caught exception becomes a Lua error. The third argument, a replacement message,
			// is null in the method wrappers.
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
	/// <summary>
	/// Same shape as ResetParames: only the instance is accepted, nothing is pushed and zero
	/// results are reported.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int RecordeGif(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ARRecord aRRecord = (ARRecord)LuaInterface.ToLua.CheckObject(L, 1, typeof(ARRecord));
			aRRecord.RecordeGif();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
	/// <summary>
	/// Takes exactly four stack slots: the instance, a boolean, and two numbers. They are passed on
	/// in that order as autoPlay, width and height.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SaveGif(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			ARRecord aRRecord = (ARRecord)LuaInterface.ToLua.CheckObject(L, 1, typeof(ARRecord));
			bool autoPlay = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			// Lua numbers arrive as doubles, and the (int) cast truncates toward zero, so 320.9
			// becomes 320 and -1.5 becomes -1. No range check is made here.
			int width = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			int height = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			aRRecord.SaveGif(autoPlay, width, height);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
	/// <summary>
	/// A wrapper with one argument and no result, like ResetParames.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int PrematureEnding(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ARRecord aRRecord = (ARRecord)LuaInterface.ToLua.CheckObject(L, 1, typeof(ARRecord));
			aRRecord.PrematureEnding();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
	/// <summary>
	/// Two slots: the instance and the time. The time reaches ARRecord as a float, so a fraction
	/// such as 2.5 survives, unlike the int casts used elsewhere.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetMaxTime(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ARRecord aRRecord = (ARRecord)LuaInterface.ToLua.CheckObject(L, 1, typeof(ARRecord));
			float time = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			aRRecord.SetMaxTime(time);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
	/// <summary>
	/// Requires exactly eight slots: the instance, then seven values matched by position only. A
	/// Lua caller must pass them in the same order as the C# parameters.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetupRecord(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 8);
			ARRecord aRRecord = (ARRecord)LuaInterface.ToLua.CheckObject(L, 1, typeof(ARRecord));
			bool autoFixSize = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			// maxTime, fps, repeat, width and height are truncated to int, while scale keeps its
			// fraction as a float. For example, passing 10.8 for maxTime hands 10 to SetupRecord,
			// and 0.75 for scale stays 0.75.
			int maxTime = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			int fps = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			int repeat = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
			float scale = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 6);
			int width = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 7);
			int height = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 8);
			aRRecord.SetupRecord(autoFixSize, maxTime, fps, repeat, scale, width, height);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
	/// <summary>
	/// A wrapper with one argument and no result, like ResetParames.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ClearBuffer(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ARRecord aRRecord = (ARRecord)LuaInterface.ToLua.CheckObject(L, 1, typeof(ARRecord));
			aRRecord.ClearBuffer();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
	/// <summary>
	/// Returns one value to Lua. The string from ARRecord is pushed, and result = 1 tells Lua that
	/// one return value sits on the stack.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetLastFilePath(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ARRecord aRRecord = (ARRecord)LuaInterface.ToLua.CheckObject(L, 1, typeof(ARRecord));
			string lastFilePath = aRRecord.GetLastFilePath();
			LuaInterface.LuaDLL.lua_pushstring(L, lastFilePath);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
	/// <summary>
	/// Takes five slots: the instance, two Texture2D objects, and then x and y truncated to int.
	/// The Texture2D that ARRecord returns is pushed, so Lua receives one return value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int AddWatermark(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			ARRecord aRRecord = (ARRecord)LuaInterface.ToLua.CheckObject(L, 1, typeof(ARRecord));
			// The textures are read with CheckUnityObject, tolua's checker for UnityEngine.Object
			// arguments, instead of CheckObject.
			UnityEngine.Texture2D frameImage = (UnityEngine.Texture2D)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Texture2D));
			UnityEngine.Texture2D watermarkImage = (UnityEngine.Texture2D)LuaInterface.ToLua.CheckUnityObject(L, 3, typeof(UnityEngine.Texture2D));
			int x = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			int y = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
			UnityEngine.Texture2D o = aRRecord.AddWatermark(frameImage, watermarkImage, x, y);
			LuaInterface.ToLua.Push(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
	/// <summary>
	/// Both operands are read with ToObject and no type check, then cast to UnityEngine.Object. An
	/// operand that is not a Unity object fails the cast, and the catch raises the error.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object x = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Unity's overloaded == is used here, which treats destroyed objects as null. Two
			// references to destroyed objects therefore compare equal, not only two references to
			// the same live object.
			bool b = x == y;
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
	/// <summary>
	/// Field getters read self with ToObject rather than CheckObject, so a nil self is not rejected
	/// up front. obj stays null, the cast gives null and reading the field throws. The catch then
	/// sees obj == null and reports "attempt to index frames on a nil value". A self of the wrong
	/// type fails the cast instead, and that exception's own message is reported.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_frames(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			System.Collections.Generic.List<Moments.Encoder.GifFrame> frames = aRRecord.frames;
			// The generic List is pushed with PushObject, while the Unity object fields below go
			// through Push.
			LuaInterface.ToLua.PushObject(L, frames);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index frames on a nil value" : e.Message);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_gifImage(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			GifImage gifImage = aRRecord.gifImage;
			LuaInterface.ToLua.Push(L, gifImage);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index gifImage on a nil value" : e.Message);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_waterMarkSrouceText(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			UnityEngine.UI.Text waterMarkSrouceText = aRRecord.waterMarkSrouceText;
			LuaInterface.ToLua.Push(L, waterMarkSrouceText);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index waterMarkSrouceText on a nil value" : e.Message);
		}
		return result;
	}
	/// <summary>
	/// Int fields are pushed with lua_pushinteger, so Lua receives a whole number.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_frameRate(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			int frameRate = aRRecord.frameRate;
			LuaInterface.LuaDLL.lua_pushinteger(L, frameRate);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index frameRate on a nil value" : e.Message);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_width(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			int width = aRRecord.width;
			LuaInterface.LuaDLL.lua_pushinteger(L, width);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index width on a nil value" : e.Message);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_height(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			int height = aRRecord.height;
			LuaInterface.LuaDLL.lua_pushinteger(L, height);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index height on a nil value" : e.Message);
		}
		return result;
	}
	/// <summary>
	/// The bool field is pushed as a Lua boolean, so Lua sees true or false rather than a number.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_autoAsspect(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			bool autoAsspect = aRRecord.autoAsspect;
			LuaInterface.LuaDLL.lua_pushboolean(L, autoAsspect);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index autoAsspect on a nil value" : e.Message);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_repeat(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			int r = aRRecord.repeat;
			LuaInterface.LuaDLL.lua_pushinteger(L, r);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index repeat on a nil value" : e.Message);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_compressQuality(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			int compressQuality = aRRecord.compressQuality;
			LuaInterface.LuaDLL.lua_pushinteger(L, compressQuality);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index compressQuality on a nil value" : e.Message);
		}
		return result;
	}
	/// <summary>
	/// Event getters never read the instance and have no try block. Each read creates a new
	/// EventObject that carries only the qualified event name. Lua combines it with a function
	/// using + or -, and assigning the result back sends it to set_RecordDoneEvent, which reads its
	/// op and func.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_RecordDoneEvent(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ARRecord.RecordDoneEvent"));
		return 1;
	}
	/// <summary>
	/// Same as get_RecordDoneEvent, for PreprocessingEvent.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_PreprocessingEvent(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ARRecord.PreprocessingEvent"));
		return 1;
	}
	/// <summary>
	/// Same as get_RecordDoneEvent, for FileSavedEvent.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_FileSavedEvent(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ARRecord.FileSavedEvent"));
		return 1;
	}
	/// <summary>
	/// Same as get_RecordDoneEvent, for FileSaveProcessEvent.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_FileSaveProcessEvent(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ARRecord.FileSaveProcessEvent"));
		return 1;
	}
	/// <summary>
	/// Field setters read self with ToObject and the new value at index 2. Here CheckObject
	/// requires the value to be a List&lt;GifFrame&gt; object, and any other value is reported as
	/// an error through the catch.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_frames(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			System.Collections.Generic.List<Moments.Encoder.GifFrame> frames = (System.Collections.Generic.List<Moments.Encoder.GifFrame>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<Moments.Encoder.GifFrame>));
			aRRecord.frames = frames;
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index frames on a nil value" : e.Message);
		}
		return result;
	}
	/// <summary>
	/// The value must pass CheckUnityObject as a GifImage before it is stored.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_gifImage(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			GifImage gifImage = (GifImage)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(GifImage));
			aRRecord.gifImage = gifImage;
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index gifImage on a nil value" : e.Message);
		}
		return result;
	}
	/// <summary>
	/// The value must pass CheckUnityObject as a UnityEngine.UI.Text before it is stored.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_waterMarkSrouceText(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			UnityEngine.UI.Text waterMarkSrouceText = (UnityEngine.UI.Text)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.UI.Text));
			aRRecord.waterMarkSrouceText = waterMarkSrouceText;
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index waterMarkSrouceText on a nil value" : e.Message);
		}
		return result;
	}
	/// <summary>
	/// The number is truncated before it is stored, so 29.97 sets frameRate to 29.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_frameRate(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			int frameRate = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			aRRecord.frameRate = frameRate;
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index frameRate on a nil value" : e.Message);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_width(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			int width = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			aRRecord.width = width;
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index width on a nil value" : e.Message);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_height(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			int height = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			aRRecord.height = height;
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index height on a nil value" : e.Message);
		}
		return result;
	}
	/// <summary>
	/// Only a Lua boolean passes luaL_checkboolean. The result is stored as the C# bool.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_autoAsspect(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			bool autoAsspect = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			aRRecord.autoAsspect = autoAsspect;
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index autoAsspect on a nil value" : e.Message);
		}
		return result;
	}
	/// <summary>
	/// Truncated like the other int setters: 2.9 stores 2 and -0.5 stores 0.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_repeat(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			int r = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			aRRecord.repeat = r;
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index repeat on a nil value" : e.Message);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_compressQuality(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			ARRecord aRRecord = (ARRecord)obj;
			int compressQuality = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			aRRecord.compressQuality = compressQuality;
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index compressQuality on a nil value" : e.Message);
		}
		return result;
	}
	/// <summary>
	/// The instance is checked strictly with CheckObject. Argument 2 must be userdata, meaning the
	/// EventObject built by the getter. Assigning a bare Lua function or any other non-userdata
	/// value raises the error and leaves the event unchanged.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_RecordDoneEvent(System.IntPtr L)
	{
		int result;
		try
		{
			ARRecord aRRecord = (ARRecord)LuaInterface.ToLua.CheckObject(L, 1, typeof(ARRecord));
			LuaInterface.EventObject eventObject = null;
			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				// The result of luaL_throw is returned at once, so nothing below runs while
				// eventObject is still null.
				result = LuaInterface.LuaDLL.luaL_throw(L, "The event 'ARRecord.RecordDoneEvent' can only appear on the left hand side of += or -= when used outside of the type 'ARRecord'");
				return result;
			}
			// Add wraps the Lua function in a System.Action through DelegateFactory and subscribes
			// it. Each addition subscribes a separate wrapper, so adding the same function twice
			// makes it run twice each time the event is raised.
			if (eventObject.op == LuaInterface.EventOp.Add)
			{
				System.Action action = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eventObject.func);
				aRRecord.RecordDoneEvent += action;
			}
			else if (eventObject.op == LuaInterface.EventOp.Sub)
			{
				System.Action action2 = (System.Action)LuaInterface.LuaMisc.GetEventHandler(aRRecord, typeof(ARRecord), "RecordDoneEvent");
				System.Delegate[] invocationList = action2.GetInvocationList();
				LuaInterface.LuaState luaState = LuaInterface.LuaState.Get(L);
				for (int i = 0; i < invocationList.Length; i++)
				{
					action2 = (System.Action)invocationList[i];
					LuaInterface.LuaDelegate luaDelegate = action2.Target as LuaInterface.LuaDelegate;
					if (luaDelegate != null && luaDelegate.func == eventObject.func)
					{
						aRRecord.RecordDoneEvent -= action2;
						// The stored function reference of the removed wrapper is handed to the
						// LuaState's DelayDispose instead of being disposed on the spot.
						luaState.DelayDispose(luaDelegate.func);
						break;
					}
				}
				// The function reference carried by the EventObject is disposed on every Sub path,
				// whether or not a matching handler was found. If op is neither Add nor Sub,
				// nothing is changed and zero is returned.
				eventObject.func.Dispose();
			}
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
	/// <summary>
	/// Identical to set_RecordDoneEvent except that it targets PreprocessingEvent and its error
	/// text. The handler is a parameterless System.Action.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_PreprocessingEvent(System.IntPtr L)
	{
		int result;
		try
		{
			ARRecord aRRecord = (ARRecord)LuaInterface.ToLua.CheckObject(L, 1, typeof(ARRecord));
			LuaInterface.EventObject eventObject = null;
			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaInterface.LuaDLL.luaL_throw(L, "The event 'ARRecord.PreprocessingEvent' can only appear on the left hand side of += or -= when used outside of the type 'ARRecord'");
				return result;
			}
			if (eventObject.op == LuaInterface.EventOp.Add)
			{
				System.Action action = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eventObject.func);
				aRRecord.PreprocessingEvent += action;
			}
			else if (eventObject.op == LuaInterface.EventOp.Sub)
			{
				System.Action action2 = (System.Action)LuaInterface.LuaMisc.GetEventHandler(aRRecord, typeof(ARRecord), "PreprocessingEvent");
				System.Delegate[] invocationList = action2.GetInvocationList();
				LuaInterface.LuaState luaState = LuaInterface.LuaState.Get(L);
				for (int i = 0; i < invocationList.Length; i++)
				{
					action2 = (System.Action)invocationList[i];
					LuaInterface.LuaDelegate luaDelegate = action2.Target as LuaInterface.LuaDelegate;
					if (luaDelegate != null && luaDelegate.func == eventObject.func)
					{
						aRRecord.PreprocessingEvent -= action2;
						luaState.DelayDispose(luaDelegate.func);
						break;
					}
				}
				eventObject.func.Dispose();
			}
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
	/// <summary>
	/// Identical to set_RecordDoneEvent except that it targets FileSavedEvent and its error text.
	/// The handler is a parameterless System.Action.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_FileSavedEvent(System.IntPtr L)
	{
		int result;
		try
		{
			ARRecord aRRecord = (ARRecord)LuaInterface.ToLua.CheckObject(L, 1, typeof(ARRecord));
			LuaInterface.EventObject eventObject = null;
			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaInterface.LuaDLL.luaL_throw(L, "The event 'ARRecord.FileSavedEvent' can only appear on the left hand side of += or -= when used outside of the type 'ARRecord'");
				return result;
			}
			if (eventObject.op == LuaInterface.EventOp.Add)
			{
				System.Action action = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eventObject.func);
				aRRecord.FileSavedEvent += action;
			}
			else if (eventObject.op == LuaInterface.EventOp.Sub)
			{
				System.Action action2 = (System.Action)LuaInterface.LuaMisc.GetEventHandler(aRRecord, typeof(ARRecord), "FileSavedEvent");
				System.Delegate[] invocationList = action2.GetInvocationList();
				LuaInterface.LuaState luaState = LuaInterface.LuaState.Get(L);
				for (int i = 0; i < invocationList.Length; i++)
				{
					action2 = (System.Action)invocationList[i];
					LuaInterface.LuaDelegate luaDelegate = action2.Target as LuaInterface.LuaDelegate;
					if (luaDelegate != null && luaDelegate.func == eventObject.func)
					{
						aRRecord.FileSavedEvent -= action2;
						luaState.DelayDispose(luaDelegate.func);
						break;
					}
				}
				eventObject.func.Dispose();
			}
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
	/// <summary>
	/// Follows set_RecordDoneEvent, but FileSaveProcessEvent takes System.Action&lt;int&gt;. The
	/// wrapped Lua function receives one integer argument on each raise, and the removal loop casts
	/// every invocation-list entry to Action&lt;int&gt;.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_FileSaveProcessEvent(System.IntPtr L)
	{
		int result;
		try
		{
			ARRecord aRRecord = (ARRecord)LuaInterface.ToLua.CheckObject(L, 1, typeof(ARRecord));
			LuaInterface.EventObject eventObject = null;
			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaInterface.LuaDLL.luaL_throw(L, "The event 'ARRecord.FileSaveProcessEvent' can only appear on the left hand side of += or -= when used outside of the type 'ARRecord'");
				return result;
			}
			if (eventObject.op == LuaInterface.EventOp.Add)
			{
				// DelegateFactory is asked for an Action<int> here, so the wrapper it builds
				// passes the event's integer on to the Lua function.
				System.Action<int> action = (System.Action<int>)DelegateFactory.CreateDelegate(typeof(System.Action<int>), eventObject.func);
				aRRecord.FileSaveProcessEvent += action;
			}
			else if (eventObject.op == LuaInterface.EventOp.Sub)
			{
				System.Action<int> action2 = (System.Action<int>)LuaInterface.LuaMisc.GetEventHandler(aRRecord, typeof(ARRecord), "FileSaveProcessEvent");
				System.Delegate[] invocationList = action2.GetInvocationList();
				LuaInterface.LuaState luaState = LuaInterface.LuaState.Get(L);
				for (int i = 0; i < invocationList.Length; i++)
				{
					action2 = (System.Action<int>)invocationList[i];
					LuaInterface.LuaDelegate luaDelegate = action2.Target as LuaInterface.LuaDelegate;
					if (luaDelegate != null && luaDelegate.func == eventObject.func)
					{
						aRRecord.FileSaveProcessEvent -= action2;
						luaState.DelayDispose(luaDelegate.func);
						break;
					}
				}
				eventObject.func.Dispose();
			}
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
}
