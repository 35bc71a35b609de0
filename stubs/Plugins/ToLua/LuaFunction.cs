// Stand-in for ToLua's LuaInterface.LuaBaseRef and LuaFunction (ToLua not available here).
using System;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    /// <summary>A registry reference to a Lua value, released by Dispose.</summary>
    public abstract class LuaBaseRef : IDisposable
    {
        public string name;
        protected int reference;
        protected LuaState luaState;

        protected LuaBaseRef(int reference, LuaState state, string name)
        {
            this.reference = reference;
            this.luaState = state;
            this.name = name;
        }

        public bool IsAlive
        {
            get { return reference > 0 && luaState != null && luaState.IsAlive; }
        }

        public virtual void Dispose()
        {
            if (IsAlive)
            {
                luaState.Unref(reference);
            }
            reference = -1;
        }

        internal void Push(Lua lua)
        {
            luaState.PushRef(lua, reference);
        }

        /// <summary>Two references are equal when they hold the same Lua value.</summary>
        public static bool operator ==(LuaBaseRef a, LuaBaseRef b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }
            if (!a.IsAlive || !b.IsAlive || a.luaState != b.luaState)
            {
                return false;
            }
            Lua lua = a.luaState.lua;
            a.Push(lua);
            b.Push(lua);
            bool same = lua.RawEqual(-1, -2);
            lua.Pop(2);
            return same;
        }

        public static bool operator !=(LuaBaseRef a, LuaBaseRef b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return this == (o as LuaBaseRef);
        }

        public override int GetHashCode()
        {
            return reference;
        }
    }

    /// <summary>A Lua function called from C#. A Lua error in the call is logged with Debug.LogError.</summary>
    public class LuaFunction : LuaBaseRef
    {
        public LuaFunction(int reference, LuaState state, string name = null) : base(reference, state, name)
        {
        }

        public void Call()
        {
            Invoke(new object[0]);
        }

        public void Call<T1>(T1 arg1)
        {
            Invoke(new object[] { arg1 });
        }

        public void Call<T1, T2>(T1 arg1, T2 arg2)
        {
            Invoke(new object[] { arg1, arg2 });
        }

        private void Invoke(object[] args)
        {
            if (!IsAlive)
            {
                Debug.LogError(string.Format("LuaException: the Lua function {0} was disposed", name));
                return;
            }
            Lua lua = luaState.lua;
            int top = lua.GetTop();
            luaState.PushTraceback(lua);
            Push(lua);
            foreach (object arg in args)
            {
                ToLua.Push(lua, luaState, arg);
            }
            // A failed call is logged and swallowed in this stub, unlike ToLua, whose
            // LuaFunction.Call throws a LuaException to the C# caller.
            if (lua.PCall(args.Length, 0, top + 1) != LuaStatus.OK)
            {
                string msg = LuaState.ToStr(lua, -1);
                lua.SetTop(top);
                Debug.LogError("LuaException: " + msg);
                return;
            }
            lua.SetTop(top);
        }
    }
}
