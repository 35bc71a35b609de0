// Stand-in for ToLua's LuaInterface.LuaDLL and LuaTypes (ToLua not available here): the raw stack calls the wraps make, on KeraLua.
using System;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    /// <summary>Lua's basic types, with Lua's own type codes.</summary>
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    /// <summary>
    /// The stack functions the wraps call. None of them raises a Lua error from C# (a longjmp through
    /// C# frames is not safe): a failed check throws a LuaException, which the wrap's catch hands to
    /// toluaL_exception; that pushes an error mark and the message, and the Lua closure around every
    /// registered C# function raises the error once the C# frames are gone.
    /// </summary>
    public static class LuaDLL
    {
        /// <summary>First of the two values a C# function returns to ask its Lua closure to raise an error.</summary>
        internal static readonly IntPtr ErrorMark = new IntPtr(0x70E4A);

        internal static Lua Of(IntPtr L)
        {
            return LuaState.LuaOf(L);
        }

        public static LuaTypes lua_type(IntPtr luaState, int index)
        {
            return (LuaTypes)(int)Of(luaState).Type(index);
        }

        public static int lua_isuserdata(IntPtr luaState, int stackPos)
        {
            return Of(luaState).IsUserData(stackPos) ? 1 : 0;
        }

        public static double lua_tonumber(IntPtr luaState, int idx)
        {
            return Of(luaState).ToNumber(idx);
        }

        public static void lua_pushboolean(IntPtr luaState, bool value)
        {
            Of(luaState).PushBoolean(value);
        }

        public static void lua_pushinteger(IntPtr luaState, long n)
        {
            Of(luaState).PushInteger(n);
        }

        public static void lua_pushnumber(IntPtr luaState, double number)
        {
            Of(luaState).PushNumber(number);
        }

        public static void lua_pushstring(IntPtr luaState, string str)
        {
            Lua lua = Of(luaState);
            if (str == null)
            {
                lua.PushNil();
            }
            else
            {
                lua.PushBuffer(Encoding.UTF8.GetBytes(str));
            }
        }

        public static bool luaL_checkboolean(IntPtr luaState, int index)
        {
            Lua lua = Of(luaState);
            if (lua.Type(index) != LuaType.Boolean)
            {
                throw ArgError(lua, index, "boolean");
            }
            return lua.ToBoolean(index);
        }

        public static double luaL_checknumber(IntPtr luaState, int stackPos)
        {
            Lua lua = Of(luaState);
            double? d = lua.ToNumberX(stackPos);
            if (d == null)
            {
                throw ArgError(lua, stackPos, "number");
            }
            return d.Value;
        }

        public static long tolua_checkint64(IntPtr L, int stackPos)
        {
            Lua lua = Of(L);
            long? n = lua.ToIntegerX(stackPos);
            if (n != null)
            {
                return n.Value;
            }
            double? d = lua.ToNumberX(stackPos);
            if (d == null)
            {
                throw ArgError(lua, stackPos, "number");
            }
            return (long)d.Value;
        }

        /// <summary>Asks for a Lua error with the message; the wrap returns what this returns.</summary>
        public static int luaL_throw(IntPtr L, string message)
        {
            Lua lua = Of(L);
            lua.PushLightUserData(ErrorMark);
            lua_pushstring(L, message ?? "error");
            return 2;
        }

        /// <summary>Asks for a Lua error carrying msg, or the exception's message when msg is null.</summary>
        public static int toluaL_exception(IntPtr L, Exception e, string msg = null)
        {
            string text = msg;
            if (text == null)
            {
                text = e == null ? "error" : e.Message;
            }
            return luaL_throw(L, text);
        }

        internal static LuaException ArgError(Lua lua, int index, string expected)
        {
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", index, expected, lua.TypeName(lua.Type(index))));
        }
    }
}
