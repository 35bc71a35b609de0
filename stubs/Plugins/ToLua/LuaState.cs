// Stand-in for ToLua's LuaInterface.LuaState (ToLua not available here), written on KeraLua (Lua 5.4).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    /// <summary>
    /// One Lua state with ToLua's registration calls. Classes are Lua tables: the class table is the
    /// metatable of its instances (C# objects pushed as userdata holding an int handle) and also has
    /// a metatable of its own for static access; both look up functions, then property getters, then
    /// the base class. Every C# function is pushed inside a Lua closure that raises the error a C#
    /// function asked for (see LuaDLL), so no Lua error ever unwinds through C# frames.
    /// </summary>
    public class LuaState : IDisposable
    {
        // Lua helpers: the closure around C# functions, class lookup, print and the searcher.
        private const string RuntimeSource = @"
local ERR = ...
local rawget, rawset, setmetatable, error, type, tostring, select = rawget, rawset, setmetatable, error, type, tostring, select
local gets, sets, bases = {}, {}, {}
local rt = {}

local getinfo = debug.getinfo

-- Raises msg at the first caller outside this chunk, so the error names the script's line.
local function raise(msg)
    local level = 3
    while true do
        local info = getinfo(level, ""S"")
        if info == nil or info.source ~= ""=tolua"" then
            break
        end
        level = level + 1
    end
    error(msg, level)
end

local function check(first, ...)
    if first == ERR then
        raise((...))
    end
    return first, ...
end

function rt.wrap(f)
    return function(...)
        return check(f(...))
    end
end

local function index(C, t, k)
    local c = C
    repeat
        local v = rawget(c, k)
        if v ~= nil then
            return v
        end
        local g = gets[c][k]
        if g ~= nil then
            return g(t)
        end
        c = bases[c]
    until c == nil
    return nil
end

local function newindex(C, t, k, v)
    local c = C
    repeat
        local s = sets[c][k]
        if s ~= nil then
            s(t, v)
            return
        end
        if gets[c][k] ~= nil then
            raise(""property '"" .. tostring(k) .. ""' is read-only"")
        end
        c = bases[c]
    until c == nil
    if type(t) == ""table"" then
        rawset(t, k, v)
        return
    end
    raise(""field or property '"" .. tostring(k) .. ""' does not exist"")
end

function rt.newclass(C, G, S)
    gets[C], sets[C] = G, S
    local function idx(t, k)
        return index(C, t, k)
    end
    local function nidx(t, k, v)
        newindex(C, t, k, v)
    end
    rawset(C, ""__index"", idx)
    rawset(C, ""__newindex"", nidx)
    setmetatable(C, { __index = idx, __newindex = nidx })
end

function rt.setbase(C, B)
    bases[C] = B
end

function rt.traceback(msg)
    return debug.traceback(tostring(msg), 2)
end

function rt.install(log, searcher)
    print = function(...)
        local n = select('#', ...)
        local parts = {}
        for i = 1, n do
            parts[i] = tostring((select(i, ...)))
        end
        log(table.concat(parts, '\t'))
    end
    table.insert(package.searchers, 2, searcher)
end

return rt
";

        private class ClassRefs
        {
            public int table;
            public int gets;
            public int sets;
        }

        /// <summary>Keys value types by value (an enum value is one userdata) and the rest by reference.</summary>
        private sealed class HandleComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b)
            {
                if (ReferenceEquals(a, b))
                {
                    return true;
                }
                if (a == null || b == null)
                {
                    return false;
                }
                Type t = a.GetType();
                return t.IsValueType && t == b.GetType() && a.Equals(b);
            }

            public int GetHashCode(object o)
            {
                return o.GetType().IsValueType ? o.GetHashCode() : RuntimeHelpers.GetHashCode(o);
            }
        }

        private static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();

        public IntPtr L;
        internal Lua lua;

        // Delegates handed to native code: kept alive as long as the state.
        private readonly List<Delegate> keep = new List<Delegate>();
        private readonly KeraLua.LuaFunction gcFunction;
        private int rtRef;
        private int objmapRef;

        private readonly Dictionary<Type, ClassRefs> classes = new Dictionary<Type, ClassRefs>();
        private readonly Dictionary<Type, int> metaCache = new Dictionary<Type, int>();
        private readonly Stack<ClassRefs> classStack = new Stack<ClassRefs>();
        private int depth;

        // C# objects living in Lua, by handle; and the handle of each object.
        private readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        private readonly Dictionary<object, int> handles = new Dictionary<object, int>(new HandleComparer());
        private int nextHandle;

        public LuaState()
        {
            lua = new Lua(true);
            L = lua.Handle;
            states[L] = this;
            gcFunction = CollectObject;
            keep.Add(gcFunction);

            if (lua.LoadBuffer(Encoding.UTF8.GetBytes(RuntimeSource), "=tolua") != LuaStatus.OK)
            {
                throw new LuaException(ToStr(lua, -1));
            }
            lua.PushLightUserData(LuaDLL.ErrorMark);
            if (lua.PCall(1, 1, 0) != LuaStatus.OK)
            {
                throw new LuaException(ToStr(lua, -1));
            }
            rtRef = lua.Ref(LuaRegistry.Index);

            // handle -> userdata, weak values: a userdata Lua dropped is made anew on the next push.
            lua.NewTable();
            lua.NewTable();
            lua.PushString("v");
            lua.SetField(-2, "__mode");
            lua.SetMetaTable(-2);
            objmapRef = lua.Ref(LuaRegistry.Index);

            // The fallback class of objects whose type has no class, and the event marker's class.
            GetClass(typeof(object));
            ClassRefs ev = GetClass(typeof(EventObject));
            lua.RawGetInteger(LuaRegistry.Index, ev.table);
            lua.PushString("__add");
            PushCSFunction(EventAdd);
            lua.RawSet(-3);
            lua.PushString("__sub");
            PushCSFunction(EventSub);
            lua.RawSet(-3);
            lua.Pop(1);

            PushRt("install");
            PushCSFunction(Log);
            PushCSFunction(Searcher);
            CallChecked(2, 0);
        }

        /// <summary>The LuaState of a raw lua_State pointer (the main state or one of its coroutines).</summary>
        public static LuaState Get(IntPtr ptr)
        {
            LuaState state;
            if (states.TryGetValue(ptr, out state))
            {
                return state;
            }
            Lua l = Lua.FromIntPtr(ptr);
            if (l != null && l.MainThread != null && states.TryGetValue(l.MainThread.Handle, out state))
            {
                return state;
            }
            return null;
        }

        internal static Lua LuaOf(IntPtr ptr)
        {
            LuaState state;
            if (states.TryGetValue(ptr, out state))
            {
                return state.lua;
            }
            return Lua.FromIntPtr(ptr);
        }

        internal static string ToStr(Lua l, int index)
        {
            byte[] bytes = l.ToBuffer(index, false);
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        // ---- registration ----

        public void BeginModule(string name)
        {
            if (name == null)
            {
                lua.PushGlobalTable();
            }
            else
            {
                PushContainer();
                RawGetField(-1, name);
                if (lua.Type(-1) != LuaType.Table)
                {
                    lua.Pop(1);
                    lua.NewTable();
                    lua.PushString(name);
                    lua.PushCopy(-2);
                    lua.RawSet(-4);
                }
                lua.Remove(-2);
            }
            depth++;
        }

        public void EndModule()
        {
            lua.Pop(1);
            depth--;
        }

        public int BeginClass(Type t, Type baseType, string name = null)
        {
            ClassRefs c = GetClass(t);
            lua.RawGetInteger(LuaRegistry.Index, c.table);
            if (baseType != null && baseType != typeof(object))
            {
                ClassRefs b = GetClass(baseType);
                PushRt("setbase");
                lua.RawGetInteger(LuaRegistry.Index, c.table);
                lua.RawGetInteger(LuaRegistry.Index, b.table);
                CallChecked(2, 0);
            }
            PutInContainer(name ?? ClassName(t));
            depth++;
            classStack.Push(c);
            return c.table;
        }

        public void EndClass()
        {
            lua.Pop(1);
            depth--;
            classStack.Pop();
        }

        public int BeginEnum(Type t)
        {
            return BeginClass(t, null, null);
        }

        public void EndEnum()
        {
            EndClass();
        }

        public void BeginStaticLibs(string name)
        {
            ClassRefs c = NewClassTables();
            lua.RawGetInteger(LuaRegistry.Index, c.table);
            PutInContainer(name);
            depth++;
            classStack.Push(c);
        }

        public void EndStaticLibs()
        {
            EndClass();
        }

        /// <summary>Sets name in the table being registered (class, static lib or module).</summary>
        public void RegFunction(string name, LuaCSFunction func)
        {
            if (depth == 0)
            {
                PushCSFunction(func);
                lua.SetGlobal(name);
                return;
            }
            lua.PushString(name);
            PushCSFunction(func);
            lua.RawSet(-3);
        }

        /// <summary>A property of the class being registered: get(self) on read, set(self, value) on write.</summary>
        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            ClassRefs c = classStack.Peek();
            if (get != null)
            {
                lua.RawGetInteger(LuaRegistry.Index, c.gets);
                lua.PushString(name);
                PushCSFunction(get);
                lua.RawSet(-3);
                lua.Pop(1);
            }
            if (set != null)
            {
                lua.RawGetInteger(LuaRegistry.Index, c.sets);
                lua.PushString(name);
                PushCSFunction(set);
                lua.RawSet(-3);
                lua.Pop(1);
            }
        }

        // ---- running Lua ----

        public void DoString(string chunk, string chunkName = "LuaState.DoString")
        {
            DoBuffer(Encoding.UTF8.GetBytes(chunk), chunkName);
        }

        /// <summary>Runs a Lua file found by LuaFileUtils ("Main.lua", "a/b.lua").</summary>
        public void DoFile(string fileName)
        {
            byte[] bytes = LuaFileUtils.Instance.ReadFile(fileName);
            if (bytes == null)
            {
                throw new LuaException(string.Format("cannot open {0}: not found in the lua bundles", fileName));
            }
            DoBuffer(bytes, "@" + fileName);
        }

        private void DoBuffer(byte[] bytes, string chunkName)
        {
            int top = lua.GetTop();
            PushRt("traceback");
            if (lua.LoadBuffer(bytes, chunkName) != LuaStatus.OK)
            {
                string msg = ToStr(lua, -1);
                lua.SetTop(top);
                throw new LuaException(msg);
            }
            if (lua.PCall(0, 0, top + 1) != LuaStatus.OK)
            {
                string msg = ToStr(lua, -1);
                lua.SetTop(top);
                throw new LuaException(msg);
            }
            lua.SetTop(top);
        }

        /// <summary>The function at a dotted path from the globals ("LuaBridge.OnShareSuccees"), or null.</summary>
        public LuaFunction GetFunction(string name, bool beLogMiss = true)
        {
            // Each call makes a new LuaFunction with its own registry reference in this stub,
            // unlike ToLua, which caches functions by name and returns the one it made before.
            int top = lua.GetTop();
            lua.PushGlobalTable();
            foreach (string part in name.Split('.'))
            {
                if (lua.Type(-1) != LuaType.Table)
                {
                    break;
                }
                RawGetField(-1, part);
                lua.Remove(-2);
            }
            if (lua.Type(-1) == LuaType.Function)
            {
                int reference = lua.Ref(LuaRegistry.Index);
                lua.SetTop(top);
                return new LuaFunction(reference, this, name);
            }
            lua.SetTop(top);
            if (beLogMiss)
            {
                Debug.LogError(string.Format("Lua function {0} not exists", name));
            }
            return null;
        }

        /// <summary>Releases a reference no longer used (at once: nothing here needs it later).</summary>
        public void DelayDispose(LuaBaseRef br)
        {
            // This stub disposes the reference at once, unlike ToLua, which queues it and frees it
            // in a later collection step.
            if (br != null)
            {
                br.Dispose();
            }
        }

        public void Dispose()
        {
            if (lua == null)
            {
                return;
            }
            states.Remove(L);
            lua.Close();
            lua = null;
            L = IntPtr.Zero;
            objects.Clear();
            handles.Clear();
            keep.Clear();
        }

        // ---- internals used by ToLua, LuaFunction and LuaDLL ----

        internal bool IsAlive
        {
            get { return lua != null; }
        }

        internal void Unref(int reference)
        {
            if (lua != null)
            {
                lua.Unref(LuaRegistry.Index, reference);
            }
        }

        internal void PushRef(Lua l, int reference)
        {
            l.RawGetInteger(LuaRegistry.Index, reference);
        }

        internal void PushTraceback(Lua l)
        {
            l.RawGetInteger(LuaRegistry.Index, rtRef);
            RawGetField(l, -1, "traceback");
            l.Remove(-2);
        }

        /// <summary>Pushes the C# function inside the Lua closure that turns an error mark into a Lua error.</summary>
        internal void PushCSFunction(LuaCSFunction func)
        {
            KeraLua.LuaFunction bridge = (IntPtr p) => Invoke(func, p);
            keep.Add(func);
            keep.Add(bridge);
            PushRt("wrap");
            lua.PushCFunction(bridge);
            CallChecked(1, 1);
        }

        private static int Invoke(LuaCSFunction func, IntPtr p)
        {
            try
            {
                return func(p);
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(p, e, null);
            }
        }

        /// <summary>Pushes o as userdata: the same object (an equal value for value types) gives the same userdata while Lua holds it.</summary>
        internal void PushUserData(Lua l, object o)
        {
            l.RawGetInteger(LuaRegistry.Index, objmapRef);
            int h;
            if (handles.TryGetValue(o, out h))
            {
                if (l.RawGetInteger(-1, h) == LuaType.UserData)
                {
                    l.Remove(-2);
                    return;
                }
                l.Pop(1);
            }
            h = ++nextHandle;
            objects[h] = o;
            handles[o] = h;
            IntPtr block = l.NewUserData(sizeof(int));
            Marshal.WriteInt32(block, h);
            l.RawGetInteger(LuaRegistry.Index, MetaTableOf(o.GetType()));
            l.SetMetaTable(-2);
            l.PushCopy(-1);
            l.RawSetInteger(-3, h);
            l.Remove(-2);
        }

        /// <summary>The C# object of a userdata this state made, or null for anything else.</summary>
        internal object GetUserObject(Lua l, int index)
        {
            if (l.Type(index) != LuaType.UserData)
            {
                return null;
            }
            index = l.AbsIndex(index);
            IntPtr block = l.ToUserData(index);
            if (block == IntPtr.Zero)
            {
                return null;
            }
            int h = Marshal.ReadInt32(block);
            object o;
            if (!objects.TryGetValue(h, out o))
            {
                return null;
            }
            l.RawGetInteger(LuaRegistry.Index, objmapRef);
            l.RawGetInteger(-1, h);
            bool same = l.RawEqual(-1, index);
            l.Pop(2);
            return same ? o : null;
        }

        // ---- helpers ----

        private static string ClassName(Type t)
        {
            string name = t.Name;
            int tick = name.IndexOf('`');
            return tick < 0 ? name : name.Substring(0, tick);
        }

        private ClassRefs GetClass(Type t)
        {
            ClassRefs c;
            if (!classes.TryGetValue(t, out c))
            {
                c = NewClassTables();
                classes[t] = c;
                metaCache.Clear();
            }
            return c;
        }

        private ClassRefs NewClassTables()
        {
            ClassRefs c = new ClassRefs();
            PushRt("newclass");
            lua.NewTable();
            lua.PushCopy(-1);
            c.table = lua.Ref(LuaRegistry.Index);
            lua.NewTable();
            lua.PushCopy(-1);
            c.gets = lua.Ref(LuaRegistry.Index);
            lua.NewTable();
            lua.PushCopy(-1);
            c.sets = lua.Ref(LuaRegistry.Index);
            CallChecked(3, 0);

            lua.RawGetInteger(LuaRegistry.Index, c.table);
            lua.PushString("__gc");
            lua.PushCFunction(gcFunction);
            lua.RawSet(-3);
            lua.PushString("__tostring");
            PushCSFunction(ToLua.op_ToString);
            lua.RawSet(-3);
            lua.Pop(1);
            return c;
        }

        private int MetaTableOf(Type type)
        {
            int reference;
            if (metaCache.TryGetValue(type, out reference))
            {
                return reference;
            }
            ClassRefs c = null;
            for (Type t = type; t != null && c == null; t = t.BaseType)
            {
                classes.TryGetValue(t, out c);
            }
            reference = (c ?? classes[typeof(object)]).table;
            metaCache[type] = reference;
            return reference;
        }

        private void PushContainer()
        {
            if (depth == 0)
            {
                lua.PushGlobalTable();
            }
            else
            {
                lua.PushCopy(-1);
            }
        }

        /// <summary>Stores the value on top under name in the table being registered (the globals if none); the value stays on top.</summary>
        private void PutInContainer(string name)
        {
            if (depth == 0)
            {
                lua.PushCopy(-1);
                lua.SetGlobal(name);
            }
            else
            {
                lua.PushString(name);
                lua.PushCopy(-2);
                lua.RawSet(-4);
            }
        }

        private void RawGetField(int index, string key)
        {
            RawGetField(lua, index, key);
        }

        private static void RawGetField(Lua l, int index, string key)
        {
            index = l.AbsIndex(index);
            l.PushString(key);
            l.RawGet(index);
        }

        private void PushRt(string name)
        {
            lua.RawGetInteger(LuaRegistry.Index, rtRef);
            RawGetField(-1, name);
            lua.Remove(-2);
        }

        private void CallChecked(int nargs, int nresults)
        {
            if (lua.PCall(nargs, nresults, 0) != LuaStatus.OK)
            {
                string msg = ToStr(lua, -1);
                lua.Pop(1);
                throw new LuaException(msg);
            }
        }

        // __gc of every userdata: forget the object behind its handle.
        private int CollectObject(IntPtr p)
        {
            Lua l = LuaOf(p);
            IntPtr block = l.ToUserData(1);
            if (block != IntPtr.Zero)
            {
                int h = Marshal.ReadInt32(block);
                object o;
                if (objects.TryGetValue(h, out o))
                {
                    objects.Remove(h);
                    int current;
                    if (handles.TryGetValue(o, out current) && current == h)
                    {
                        handles.Remove(o);
                    }
                }
            }
            return 0;
        }

        // __add / __sub of an event marker: `obj.Event = obj.Event + func` (or - func); the setter
        // that receives the marker then adds or removes the function.
        private static int EventAdd(IntPtr p)
        {
            return EventOperation(p, EventOp.Add);
        }

        private static int EventSub(IntPtr p)
        {
            return EventOperation(p, EventOp.Sub);
        }

        private static int EventOperation(IntPtr p, EventOp op)
        {
            Lua l = LuaOf(p);
            int evIndex = l.Type(1) == LuaType.UserData ? 1 : 2;
            int funcIndex = 3 - evIndex;
            EventObject ev = ToLua.ToObject(p, evIndex) as EventObject;
            if (ev == null)
            {
                throw new LuaException("expected an event on one side of + or -");
            }
            if (l.Type(funcIndex) != LuaType.Function)
            {
                throw new LuaException(string.Format("expected function, got {0}", l.TypeName(l.Type(funcIndex))));
            }
            ev.op = op;
            ev.func = ToLua.ToLuaFunction(p, funcIndex);
            l.PushCopy(evIndex);
            return 1;
        }

        private static int Log(IntPtr p)
        {
            Debug.Log(ToStr(LuaOf(p), 1));
            return 0;
        }

        // package.searchers entry: finds a module's file through LuaFileUtils.
        private static int Searcher(IntPtr p)
        {
            Lua l = LuaOf(p);
            string name = ToStr(l, 1);
            byte[] bytes = LuaFileUtils.Instance.ReadFile(name);
            if (bytes == null)
            {
                LuaDLL.lua_pushstring(p, string.Format("no file '{0}' in the lua bundles", name));
                return 1;
            }
            if (l.LoadBuffer(bytes, "@" + name + ".lua") != LuaStatus.OK)
            {
                return LuaDLL.luaL_throw(p, string.Format("error loading module '{0}': {1}", name, ToStr(l, -1)));
            }
            LuaDLL.lua_pushstring(p, name);
            return 2;
        }
    }
}
