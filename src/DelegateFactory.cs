using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Makes the C# delegates that call Lua functions, for the delegate types the wraps pass to C#.
/// Each delegate's Target is a LuaDelegate holding the Lua function, so that a wrap can find the
/// delegate of a function again (events' -=).
/// </summary>
public static class DelegateFactory
{
    private static Dictionary<Type, Func<LuaFunction, Delegate>> factories = new Dictionary<Type, Func<LuaFunction, Delegate>>();

    public static void Init()
    {
        factories.Clear();
        factories[typeof(Action)] = func => new Action(new System_Action_Event(func).Call);
        factories[typeof(Action<bool>)] = func => new Action<bool>(new System_Action_Event<bool>(func).Call);
        factories[typeof(Action<int>)] = func => new Action<int>(new System_Action_Event<int>(func).Call);
        factories[typeof(Action<float>)] = func => new Action<float>(new System_Action_Event<float>(func).Call);
        factories[typeof(Action<string>)] = func => new Action<string>(new System_Action_Event<string>(func).Call);
        factories[typeof(Action<Vector3>)] = func => new Action<Vector3>(new System_Action_Event<Vector3>(func).Call);
    }

    /// <summary>The argument at stackPos as a delegate of type T: a Lua function is wrapped; a C# delegate or nil passes through.</summary>
    public static T CheckDelegate<T>(IntPtr L, int stackPos) where T : class
    {
        if (LuaDLL.lua_type(L, stackPos) != LuaTypes.LUA_TFUNCTION)
        {
            return (T)ToLua.CheckObject(L, stackPos, typeof(T));
        }
        return CreateDelegate(typeof(T), ToLua.ToLuaFunction(L, stackPos)) as T;
    }

    /// <summary>A delegate of type t calling func (a delegate that does nothing when func is null).</summary>
    public static Delegate CreateDelegate(Type t, LuaFunction func = null)
    {
        Func<LuaFunction, Delegate> factory;
        if (!factories.TryGetValue(t, out factory))
        {
            throw new LuaException(string.Format("Delegate {0} not register", t.FullName));
        }
        return factory(func);
    }

    private class System_Action_Event : LuaDelegate
    {
        public System_Action_Event(LuaFunction func) : base(func)
        {
        }

        public void Call()
        {
            if (func != null)
            {
                func.Call();
            }
        }
    }

    private class System_Action_Event<T> : LuaDelegate
    {
        public System_Action_Event(LuaFunction func) : base(func)
        {
        }

        public void Call(T arg)
        {
            if (func != null)
            {
                func.Call(arg);
            }
        }
    }
}
