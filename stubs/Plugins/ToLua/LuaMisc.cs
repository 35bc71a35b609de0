// Stand-in for ToLua's LuaMisc, EventObject and LuaDelegate (ToLua not available here): the event plumbing of the wraps.
using System;
using System.Reflection;

namespace LuaInterface
{
    public static class LuaMisc
    {
        /// <summary>The delegate behind a field-like event (its compiler-made backing field), or null.</summary>
        public static Delegate GetEventHandler(object obj, Type t, string eventName)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = t; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(eventName, flags);
                if (field != null)
                {
                    return field.GetValue(field.IsStatic ? null : obj) as Delegate;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// What an event's getter gives Lua. `obj.Event = obj.Event + func` (or `- func`) sets op and
    /// func through the marker's __add/__sub, and the event's setter then adds or removes func.
    /// </summary>
    public class EventObject
    {
        public EventOp op = EventOp.None;
        public LuaFunction func = null;
        public string name;

        public EventObject(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return "event " + name;
        }
    }

    /// <summary>The target of every delegate made over a Lua function (see DelegateFactory).</summary>
    public class LuaDelegate
    {
        public LuaFunction func = null;

        public LuaDelegate(LuaFunction func)
        {
            this.func = func;
        }
    }
}
