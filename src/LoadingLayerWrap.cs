/*
 * Exposes the LoadingLayer component to Lua through the ToLua bindings. Register must run against
 * a LuaState to build the class table, binding each Lua name to one of the static callbacks below.
 * Each callback reads its arguments from the Lua stack, forwards them to LoadingLayer, pushes any
 * result and returns how many values it pushed. Most members are static on LoadingLayer and take
 * no receiver, while IsTemplate and TemplateName belong to an instance and read that object from
 * stack slot 1. A managed exception in any callback is turned into a Lua error.
 */
using LuaInterface;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoadingLayerWrap
{
    public static void Register(LuaState L)
    {
        // Names MonoBehaviour as the Lua base type of LoadingLayer; every RegFunction and RegVar
        // call has to sit between this BeginClass and the closing EndClass to land in this class
        // table.
        L.BeginClass(typeof(LoadingLayer), typeof(MonoBehaviour), null);
        L.RegFunction("Show", new LuaCSFunction(Show));
        L.RegFunction("Hide", new LuaCSFunction(Hide));
        L.RegFunction("SetProgressbarValue", new LuaCSFunction(SetProgressbarValue));
        L.RegFunction("GetProgressVal", new LuaCSFunction(GetProgressVal));
        L.RegFunction("SetProgressbarTips", new LuaCSFunction(SetProgressbarTips));
        L.RegFunction("GetRenderOrder", new LuaCSFunction(GetRenderOrder));
        L.RegFunction("SetRenderOrder", new LuaCSFunction(SetRenderOrder));
        L.RegFunction("Stick", new LuaCSFunction(Stick));
        // __eq and __tostring are Lua metamethods, so == between two of these userdata values and
        // tostring() on one are routed to these callbacks.
        L.RegFunction("__eq", new LuaCSFunction(op_Equality));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.RegVar("Templates", new LuaCSFunction(get_Templates), new LuaCSFunction(set_Templates));
        L.RegVar("textTips", new LuaCSFunction(get_textTips), new LuaCSFunction(set_textTips));
        L.RegVar("IsTemplate", new LuaCSFunction(get_IsTemplate), new LuaCSFunction(set_IsTemplate));
        // IsShow is given a null setter, which makes it read-only from Lua.
        L.RegVar("IsShow", new LuaCSFunction(get_IsShow), null);
        L.RegVar("TemplateName", new LuaCSFunction(get_TemplateName), new LuaCSFunction(set_TemplateName));
        L.EndClass();
    }

    /// <summary>
    /// The attribute lets the native Lua runtime call this static method under AOT compilation; the
    /// int returned is the number of values left on the Lua stack, zero here because Show produces
    /// no result.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int Show(IntPtr L)
    {
        try
        {

            // Show is static and takes no receiver, so calling it with colon syntax passes the
            // object as an extra argument and fails this count of zero.
            ToLua.CheckArgsCount(L, 0);
            LoadingLayer.Show();
            return 0;
        }
        catch (Exception e)
        {
            // Turns the caught exception into a Lua error; every callback in this class reports
            // bad arguments and failures this way.
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int Hide(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 0);
            LoadingLayer.Hide();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int SetProgressbarValue(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 1);
            int num;
            // luaL_checknumber yields a double and the cast truncates toward zero, so 42.9 becomes
            // 42 and -0.5 becomes 0; a non-number argument raises a Lua error.
            num = (int)LuaDLL.luaL_checknumber(L, 1);
            LoadingLayer.SetProgressbarValue(num);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetProgressVal(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 0);
            int num = LoadingLayer.GetProgressVal();
            LuaDLL.lua_pushinteger(L, num);
            // Returns 1 because exactly one integer was pushed for the Lua caller to receive.
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int SetProgressbarTips(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 1);
            System.String str;
            str = ToLua.CheckString(L, 1);
            LoadingLayer.SetProgressbarTips(str);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetRenderOrder(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 0);
            int num = LoadingLayer.GetRenderOrder();
            LuaDLL.lua_pushinteger(L, num);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int SetRenderOrder(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 1);
            int num;
            // Same truncation as SetProgressbarValue: an order of 3.7 passed from Lua is applied
            // as 3.
            num = (int)LuaDLL.luaL_checknumber(L, 1);
            LoadingLayer.SetRenderOrder(num);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int Stick(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 0);
            LoadingLayer.Stick();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int op_Equality(IntPtr L)
    {
        try
        {

            ToLua.CheckArgsCount(L, 2);
            UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
            UnityEngine.Object obj2 = (UnityEngine.Object)ToLua.ToObject(L, 2);
            // Uses UnityEngine.Object equality, under which a destroyed object compares equal to
            // null, and a nil Lua argument arrives as null; a value that is not a Unity object
            // fails the cast and surfaces as a Lua error.
            bool o = obj == obj2;
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_Templates(IntPtr L)
    {
        try
        {
            // Templates is static, so the getter reads no receiver from the stack.
            ToLua.PushObject(L, LoadingLayer.Templates);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_textTips(IntPtr L)
    {
        try
        {
            ToLua.Push(L, LoadingLayer.textTips);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_IsTemplate(IntPtr L)
    {
        // Declared before the try so the catch can tell a nil receiver from other failures: if o
        // is null, the cast yields null, reading IsTemplate throws, and the error message says a
        // nil value was indexed.
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            LoadingLayer obj = (LoadingLayer)o;
            bool ret = obj.IsTemplate;
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            // When a receiver was found, the exception's own message is passed through instead of
            // the nil text.
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index IsTemplate on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_IsShow(IntPtr L)
    {
        try
        {
            LuaDLL.lua_pushboolean(L, LoadingLayer.IsShow);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_TemplateName(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            LoadingLayer obj = (LoadingLayer)o;
            string ret = obj.TemplateName;
            LuaDLL.lua_pushstring(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index TemplateName on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_Templates(IntPtr L)
    {
        try
        {
            // Setters receive the receiver in slot 1 and the new value in slot 2; this property is
            // static, so slot 1 is ignored and CheckObject rejects any value that is not a
            // UITemplates<LoadingLayer>.
            UITemplates<LoadingLayer> arg0 = (UITemplates<LoadingLayer>)ToLua.CheckObject(L, 2, typeof(UITemplates<LoadingLayer>));
            LoadingLayer.Templates = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_textTips(IntPtr L)
    {
        try
        {
            // CheckUnityObject is the type check used for Unity objects, which Text is.
            UnityEngine.UI.Text arg0 = (UnityEngine.UI.Text)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.UI.Text));
            LoadingLayer.textTips = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_IsTemplate(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            LoadingLayer obj = (LoadingLayer)o;
            // The receiver is read before the boolean check, so a non-boolean value with a valid
            // receiver reports the check's own message rather than the nil text.
            bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
            obj.IsTemplate = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index IsTemplate on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_TemplateName(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            LoadingLayer obj = (LoadingLayer)o;
            // A non-string value raises here after the receiver was read, so the error carries the
            // exception message.
            string arg0 = ToLua.CheckString(L, 2);
            obj.TemplateName = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index TemplateName on a nil value" : e.Message);
        }
    }
}
