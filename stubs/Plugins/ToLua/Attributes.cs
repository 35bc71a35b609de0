// Stand-in for ToLua's attributes and Lua_Debug (ToLua not available here).
using System;

namespace LuaInterface
{
    /// <summary>Marks a static method called from native Lua code (kept for AOT builds; no effect here).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    /// <summary>Marks a member that the wrap generator leaves out of the Lua binding.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NoToLuaAttribute : Attribute
    {
        public NoToLuaAttribute()
        {
        }
    }

    /// <summary>Lua's debug record, as LuaHook receives it (no hook is installed here).</summary>
    public struct Lua_Debug
    {
        public int eventcode;
        public int currentline;
    }

    /// <summary>An error raised for Lua: its message becomes the Lua error's message.</summary>
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }
}
