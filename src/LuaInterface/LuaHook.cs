/*
 * Debug hook callback: state pointer plus a Lua_Debug record passed by reference.
 */
using System;
using UnityEngine;

namespace LuaInterface
{
    public delegate void LuaHook(IntPtr L, ref Lua_Debug ar);
}
