// Stand-in for ToLua's LuaInterface.ToLua helpers (ToLua not available here): reading and pushing C# values.
using System;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    /// <summary>
    /// Reads arguments from and pushes values onto the Lua stack. A failed check throws a LuaException
    /// naming the cause; the wrap's catch turns it into a Lua error (see LuaDLL).
    /// C# objects, enums and Unity objects go to Lua as userdata of their class; strings, numbers and
    /// booleans as Lua values; Vector2/Vector3 as tables {x=, y=[, z=]}.
    /// </summary>
    public static class ToLua
    {
        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.Of(L).GetTop();
            if (n != count)
            {
                throw new LuaException(string.Format("no overload for method takes '{0}' arguments", n));
            }
        }

        /// <summary>The object at stackPos, which must be nil or of the given type.</summary>
        public static object CheckObject(IntPtr L, int stackPos, Type type)
        {
            Lua lua = LuaDLL.Of(L);
            LuaType luaType = lua.Type(stackPos);
            if (luaType == LuaType.Nil || luaType == LuaType.None)
            {
                return null;
            }
            object o = ToObject(L, stackPos);
            if (o == null || !type.IsInstanceOfType(o))
            {
                string got = o != null ? o.GetType().Name : lua.TypeName(luaType);
                throw new LuaException(string.Format("expected {0}, got {1}", type.Name, got));
            }
            return o;
        }

        public static UnityEngine.Object CheckUnityObject(IntPtr L, int stackPos, Type type)
        {
            return (UnityEngine.Object)CheckObject(L, stackPos, type);
        }

        /// <summary>A string (a number is turned into its text); nil gives null.</summary>
        public static string CheckString(IntPtr L, int stackPos)
        {
            Lua lua = LuaDLL.Of(L);
            LuaType luaType = lua.Type(stackPos);
            if (luaType == LuaType.Nil || luaType == LuaType.None)
            {
                return null;
            }
            if (luaType != LuaType.String && luaType != LuaType.Number)
            {
                throw LuaDLL.ArgError(lua, stackPos, "string");
            }
            return LuaState.ToStr(lua, stackPos);
        }

        /// <summary>The raw bytes of a Lua string; nil gives null.</summary>
        public static byte[] CheckByteBuffer(IntPtr L, int stackPos)
        {
            Lua lua = LuaDLL.Of(L);
            LuaType luaType = lua.Type(stackPos);
            if (luaType == LuaType.Nil || luaType == LuaType.None)
            {
                return null;
            }
            if (luaType != LuaType.String)
            {
                throw LuaDLL.ArgError(lua, stackPos, "string");
            }
            return lua.ToBuffer(stackPos, false);
        }

        /// <summary>nil: null; boolean, number (as double), string; a C# object's userdata: the object; else null.</summary>
        public static object ToObject(IntPtr L, int stackPos)
        {
            Lua lua = LuaDLL.Of(L);
            switch (lua.Type(stackPos))
            {
                case LuaType.Boolean:
                    return lua.ToBoolean(stackPos);
                case LuaType.Number:
                    return lua.ToNumber(stackPos);
                case LuaType.String:
                    return LuaState.ToStr(lua, stackPos);
                case LuaType.UserData:
                    LuaState state = LuaState.Get(L);
                    return state == null ? null : state.GetUserObject(lua, stackPos);
                default:
                    return null;
            }
        }

        /// <summary>A reference to the Lua function at stackPos; nil gives null.</summary>
        public static LuaFunction ToLuaFunction(IntPtr L, int stackPos)
        {
            Lua lua = LuaDLL.Of(L);
            LuaType luaType = lua.Type(stackPos);
            if (luaType == LuaType.Nil || luaType == LuaType.None)
            {
                return null;
            }
            if (luaType != LuaType.Function)
            {
                throw LuaDLL.ArgError(lua, stackPos, "function");
            }
            lua.PushCopy(stackPos);
            int reference = lua.Ref(LuaRegistry.Index);
            return new LuaFunction(reference, LuaState.Get(L));
        }

        /// <summary>A table {x, y, z} (missing fields are 0); nil gives zero.</summary>
        public static Vector3 ToVector3(IntPtr L, int stackPos)
        {
            Lua lua = LuaDLL.Of(L);
            LuaType luaType = lua.Type(stackPos);
            if (luaType == LuaType.Table)
            {
                int index = lua.AbsIndex(stackPos);
                return new Vector3(Field(lua, index, "x"), Field(lua, index, "y"), Field(lua, index, "z"));
            }
            if (luaType == LuaType.Nil || luaType == LuaType.None)
            {
                return Vector3.zero;
            }
            throw LuaDLL.ArgError(lua, stackPos, "Vector3");
        }

        public static void Push(IntPtr L, Enum e)
        {
            PushObject(L, e);
        }

        public static void Push(IntPtr L, Type t)
        {
            PushObject(L, t);
        }

        public static void Push(IntPtr L, EventObject ev)
        {
            PushObject(L, ev);
        }

        /// <summary>A destroyed Unity object is pushed as nil.</summary>
        public static void Push(IntPtr L, UnityEngine.Object obj)
        {
            PushObject(L, obj);
        }

        public static void Push(IntPtr L, Vector2 v2)
        {
            PushObject(L, v2);
        }

        /// <summary>Pushes any C# value: see the class summary.</summary>
        public static void PushObject(IntPtr L, object o)
        {
            Push(LuaDLL.Of(L), LuaState.Get(L), o);
        }

        /// <summary>__tostring of C# objects: the object's ToString().</summary>
        public static int op_ToString(IntPtr L)
        {
            object o = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, o != null ? o.ToString() : "null");
            return 1;
        }

        internal static void Push(Lua lua, LuaState state, object o)
        {
            UnityEngine.Object unityObject = o as UnityEngine.Object;
            if (o == null || (unityObject is object && unityObject == null))
            {
                lua.PushNil();
                return;
            }
            switch (o)
            {
                case string s:
                    LuaDLL.lua_pushstring(lua.Handle, s);
                    return;
                case bool b:
                    lua.PushBoolean(b);
                    return;
                case int i:
                    lua.PushInteger(i);
                    return;
                case float f:
                    lua.PushNumber(f);
                    return;
                case Vector2 v2:
                    lua.CreateTable(0, 2);
                    SetField(lua, "x", v2.x);
                    SetField(lua, "y", v2.y);
                    return;
                case Vector3 v3:
                    lua.CreateTable(0, 3);
                    SetField(lua, "x", v3.x);
                    SetField(lua, "y", v3.y);
                    SetField(lua, "z", v3.z);
                    return;
            }
            state.PushUserData(lua, o);
        }

        private static void SetField(Lua lua, string key, double value)
        {
            lua.PushString(key);
            lua.PushNumber(value);
            lua.RawSet(-3);
        }

        private static float Field(Lua lua, int index, string key)
        {
            lua.PushString(key);
            lua.RawGet(index);
            float value = (float)lua.ToNumber(-1);
            lua.Pop(1);
            return value;
        }
    }
}
