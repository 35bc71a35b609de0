/*
 * Lua C-function callback shape: raw state pointer in, int out.
 */
using System;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr luaState);
}
