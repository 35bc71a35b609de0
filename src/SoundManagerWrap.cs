/*
 * Binds the SoundManager MonoBehaviour to Lua as a class. Scripts can then call its playback
 * methods on an instance, compare instances, and read or assign its backsoundSource field.
 * Instance wrappers take the SoundManager itself as argument 1, so each argument count is one more
 * than the C# parameter list. Each wrapper validates and converts the stack values, calls the
 * component and pushes at most one result, and exceptions become Lua errors.
 */
using System;
using LuaInterface;
using UnityEngine;
using Object = UnityEngine.Object;

public class SoundManagerWrap
{
	/// <summary>
	/// Registers the methods, the __eq and __tostring metamethods, and one field with a getter and
	/// setter, all between BeginClass and EndClass. The second type passed to BeginClass names
	/// MonoBehaviour as the base class.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(SoundManager), typeof(MonoBehaviour));
		L.RegFunction("LoadAudioClip", LoadAudioClip);
		L.RegFunction("PlayBacksound", PlayBacksound);
		L.RegFunction("PlayEffectsound", PlayEffectsound);
		L.RegFunction("PlayEffectsoundByClip", PlayEffectsoundByClip);
		L.RegFunction("StopEffectSound", StopEffectSound);
		L.RegFunction("PauseEffectSound", PauseEffectSound);
		L.RegFunction("RemuseEffectSound", RemuseEffectSound);
		L.RegFunction("DestroyEffectSound", DestroyEffectSound);
		L.RegFunction("Play", Play);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("backsoundSource", get_backsoundSource, set_backsoundSource);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadAudioClip(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// CheckObject raises a Lua error unless argument 1 is a SoundManager. A Lua call
			// written with a dot instead of a colon drops the self argument and so fails either
			// this check or the count check above.
			SoundManager soundManager = (SoundManager)ToLua.CheckObject(L, 1, typeof(SoundManager));
			string audioName = ToLua.CheckString(L, 2);
			AudioClip o = soundManager.LoadAudioClip(audioName);
			// The returned clip is pushed onto the Lua stack, and returning 1 tells Lua that a
			// single result was produced.
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayBacksound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			SoundManager soundManager = (SoundManager)ToLua.CheckObject(L, 1, typeof(SoundManager));
			string audioName = ToLua.CheckString(L, 2);
			bool isLoop = LuaDLL.luaL_checkboolean(L, 3);
			soundManager.PlayBacksound(audioName, isLoop);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffectsound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			SoundManager soundManager = (SoundManager)ToLua.CheckObject(L, 1, typeof(SoundManager));
			string name = ToLua.CheckString(L, 2);
			bool playingCountRemove = LuaDLL.luaL_checkboolean(L, 3);
			soundManager.PlayEffectsound(name, playingCountRemove);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffectsoundByClip(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			SoundManager soundManager = (SoundManager)ToLua.CheckObject(L, 1, typeof(SoundManager));
			string name = ToLua.CheckString(L, 2);
			// Slot 3 must hold an AudioClip Unity object, so this variant receives the clip itself
			// rather than loading it by name.
			AudioClip clip = (AudioClip)ToLua.CheckUnityObject(L, 3, typeof(AudioClip));
			bool playingCountRemove = LuaDLL.luaL_checkboolean(L, 4);
			soundManager.PlayEffectsoundByClip(name, clip, playingCountRemove);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopEffectSound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SoundManager soundManager = (SoundManager)ToLua.CheckObject(L, 1, typeof(SoundManager));
			string name = ToLua.CheckString(L, 2);
			soundManager.StopEffectSound(name);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PauseEffectSound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SoundManager soundManager = (SoundManager)ToLua.CheckObject(L, 1, typeof(SoundManager));
			string name = ToLua.CheckString(L, 2);
			soundManager.PauseEffectSound(name);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RemuseEffectSound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SoundManager soundManager = (SoundManager)ToLua.CheckObject(L, 1, typeof(SoundManager));
			string name = ToLua.CheckString(L, 2);
			soundManager.RemuseEffectSound(name);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DestroyEffectSound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SoundManager soundManager = (SoundManager)ToLua.CheckObject(L, 1, typeof(SoundManager));
			string name = ToLua.CheckString(L, 2);
			soundManager.DestroyEffectSound(name);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Play(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SoundManager soundManager = (SoundManager)ToLua.CheckObject(L, 1, typeof(SoundManager));
			string name = ToLua.CheckString(L, 2);
			soundManager.Play(name);
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Both operands are read with ToObject and cast to UnityEngine.Object without a type
			// check. A non-Unity object in either slot makes the cast throw, and the catch turns
			// that into a Lua error.
			Object lhs = (Object)ToLua.ToObject(L, 1);
			Object objectA = (Object)ToLua.ToObject(L, 2);
			// The operands are typed as UnityEngine.Object, so this uses Unity's overloaded
			// equality operator, not a plain reference comparison.
			bool value = lhs == objectA;
			LuaDLL.lua_pushboolean(L, value);
			return 1;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_backsoundSource(IntPtr L)
	{
		// obj is declared outside the try so the catch can tell a nil self apart from other
		// failures.
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			SoundManager soundManager = (SoundManager)obj;
			AudioSource o = soundManager.backsoundSource;
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception exception)
		{
			// When Lua indexes backsoundSource on a nil value, ToObject yields null and the cast
			// still passes. The field read then throws NullReferenceException, and this line
			// replaces that message with the nil-index text. Any other failure keeps its own
			// message.
			return LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index backsoundSource on a nil value" : exception.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_backsoundSource(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			SoundManager soundManager = (SoundManager)obj;
			// The new value must be an AudioSource Unity object, and the field is assigned only
			// after both self and the value have been read without error.
			AudioSource backsoundSource = (AudioSource)ToLua.CheckUnityObject(L, 2, typeof(AudioSource));
			soundManager.backsoundSource = backsoundSource;
			return 0;
		}
		catch (Exception exception)
		{
			return LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index backsoundSource on a nil value" : exception.Message);
		}
	}
}
