/*
 * Exposes the static ShareUtil API to Lua as a library named ShareUtil. Register must run against
 * a LuaState before any script can call these functions. Each wrapper checks that Lua passed
 * exactly the expected number of arguments, converts them from the Lua stack into C# values and
 * forwards them to the matching ShareUtil method. It then returns how many results it pushed, and
 * any exception is turned into a Lua error rather than escaping into native code.
 */
using System;
using LuaInterface;

public class ShareUtilWrap
{
	/// <summary>
	/// Opens a static library table, binds each Lua-visible name to its wrapper, then closes it, so
	/// all RegFunction calls must sit between the Begin and End calls. The Lua names match the
	/// ShareUtil method names exactly, including lower-case ones such as videoShare and shareEmoji.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("ShareUtil");
		L.RegFunction("ShareFairyImg", ShareFairyImg);
		L.RegFunction("ShareHtml", ShareHtml);
		L.RegFunction("PushShareName", PushShareName);
		L.RegFunction("UploadImg", UploadImg);
		L.RegFunction("HideCameraUI", HideCameraUI);
		L.RegFunction("PushShareImg", PushShareImg);
		L.RegFunction("ClearShareImg", ClearShareImg);
		L.RegFunction("ShareSGResult", ShareSGResult);
		L.RegFunction("SaveImgToAlbum", SaveImgToAlbum);
		L.RegFunction("ShareImg", ShareImg);
		L.RegFunction("videoShare", videoShare);
		L.RegFunction("DeleteVideo", DeleteVideo);
		L.RegFunction("ShowCameraUI", ShowCameraUI);
		L.RegFunction("shareEmoji", shareEmoji);
		L.RegFunction("openDraw", openDraw);
		L.RegFunction("GetSaveVideoPath", GetSaveVideoPath);
		L.EndStaticLibs();
	}

	/// <summary>
	/// MonoPInvokeCallback marks this static method as a callback that native Lua code can call,
	/// which ahead-of-time compiled platforms require. From Lua it takes one number followed by
	/// five strings.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShareFairyImg(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 6);
			// luaL_checknumber yields a double and the cast truncates toward zero, so a Lua value
			// of 2.9 arrives as 2 and -2.9 as -2. A non-number argument raises a Lua error
			// instead.
			int num = (int)LuaDLL.luaL_checknumber(L, 1);
			string text = ToLua.CheckString(L, 2);
			string text2 = ToLua.CheckString(L, 3);
			string text3 = ToLua.CheckString(L, 4);
			string text4 = ToLua.CheckString(L, 5);
			string text5 = ToLua.CheckString(L, 6);
			ShareUtil.ShareFairyImg(num, text, text2, text3, text4, text5);
			return 0;
		}
		catch (Exception exception)
		{
			// Converts the C# exception into a Lua error at the call site, so the calling script
			// sees a failure instead of an unhandled exception in native code.
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShareHtml(IntPtr L)
	{
		try
		{
			// Zero-argument wrappers still check the count, so ShareUtil.ShareHtml(x) fails in Lua
			// instead of silently ignoring x.
			ToLua.CheckArgsCount(L, 0);
			ShareUtil.ShareHtml();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PushShareName(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			string text = ToLua.CheckString(L, 1);
			string text2 = ToLua.CheckString(L, 2);
			int num = (int)LuaDLL.luaL_checknumber(L, 3);
			ShareUtil.PushShareName(text, text2, num);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UploadImg(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			string text = ToLua.CheckString(L, 1);
			Action<string> action = null;
			// The callback may arrive either as a plain Lua function or as a C# Action<string>
			// object known to tolua, and the Lua type of slot 2 chooses the path.
			LuaTypes luaTypes = LuaDLL.lua_type(L, 2);
			
			if (luaTypes != LuaTypes.LUA_TFUNCTION)
			{
				// Any value that is not a Lua function must already be an Action<string>.
				// CheckObject raises a Lua error on any other type.
				action = (Action<string>)ToLua.CheckObject(L, 2, typeof(Action<string>));
			}
			else
			{
				LuaFunction luaFunction = ToLua.ToLuaFunction(L, 2);
				// DelegateFactory wraps the Lua function in an Action<string>, so ShareUtil
				// receives an ordinary delegate whichever form the script used.
				action = DelegateFactory.CreateDelegate(typeof(Action<string>), luaFunction) as Action<string>;
			}

			ShareUtil.UploadImg(text, action);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int HideCameraUI(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ShareUtil.HideCameraUI();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PushShareImg(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// Argument 1 is read as a byte array holding the image data.
			byte[] img = ToLua.CheckByteBuffer(L, 1);
			ShareUtil.PushShareImg(img);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearShareImg(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ShareUtil.ClearShareImg();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShareSGResult(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 7);
			string text = ToLua.CheckString(L, 1);
			string text2 = ToLua.CheckString(L, 2);
			string text3 = ToLua.CheckString(L, 3);
			// Arguments 4 and 6 go through tolua_checkint64, so values beyond the int range arrive
			// intact. Argument 5 is a number truncated to int as in ShareFairyImg.
			long num = LuaDLL.tolua_checkint64(L, 4);
			int num2 = (int)LuaDLL.luaL_checknumber(L, 5);
			long num3 = LuaDLL.tolua_checkint64(L, 6);
			string text4 = ToLua.CheckString(L, 7);
			ShareUtil.ShareSGResult(text, text2, text3, num, num2, num3, text4);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SaveImgToAlbum(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string text = ToLua.CheckString(L, 1);
			ShareUtil.SaveImgToAlbum(text);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShareImg(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string text = ToLua.CheckString(L, 1);
			ShareUtil.ShareImg(text);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int videoShare(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			string text = ToLua.CheckString(L, 1);
			string text2 = ToLua.CheckString(L, 2);
			string text3 = ToLua.CheckString(L, 3);
			long num = LuaDLL.tolua_checkint64(L, 4);
			// The fifth argument is truncated to int, so 7.0 becomes 7, while the fourth is read
			// as a full 64-bit integer.
			int packageid = (int)LuaDLL.luaL_checknumber(L, 5);
			ShareUtil.videoShare(text, text2, text3, num, packageid);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DeleteVideo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string text = ToLua.CheckString(L, 1);
			ShareUtil.DeleteVideo(text);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowCameraUI(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ShareUtil.ShowCameraUI();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int shareEmoji(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string image = ToLua.CheckString(L, 1);
			ShareUtil.shareEmoji(image);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int openDraw(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ShareUtil.openDraw();
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSaveVideoPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			string saveVideoPath = ShareUtil.GetSaveVideoPath();
			// This is the only wrapper here that returns a value: the path string is pushed onto
			// the Lua stack, and returning 1 tells Lua one result is waiting.
			LuaDLL.lua_pushstring(L, saveVideoPath);
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}
}
