// Stand-in for the Unity engine's player loop (engine not available here): the host drives frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // One frame: Time advances, then Starts, Updates, coroutines, Invokes, LateUpdates,
    // end-of-frame waits and the destroys asked for during the frame.
    public static class Engine
    {
        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double time;
            public float repeat;
        }

        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static bool s_InEndOfFrame;

        /// <summary>
        /// This stub never calls FixedUpdate. Unity's player loop calls FixedUpdate on enabled
        /// scripts, at a fixed timestep, ahead of Update.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            MonoBehaviour[] behaviours = s_Behaviours.ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (CanUpdate(behaviour) && !behaviour.m_Started)
                {
                    behaviour.m_Started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (CanUpdate(behaviour) && behaviour.m_Started)
                {
                    Call(behaviour, "Update");
                }
            }
            RunCoroutines();
            RunInvokes();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (CanUpdate(behaviour) && behaviour.m_Started)
                {
                    Call(behaviour, "LateUpdate");
                }
            }
            RunEndOfFrame();
            // This stub carries out pending destroys only after the end-of-frame coroutines, so a
            // WaitForEndOfFrame coroutine still finds objects destroyed earlier in the same frame.
            // Unity destroys them after the Update loop and before rendering, so such a coroutine
            // would already see them gone.
            RunDestroys();
        }

        // Destroys every object and clears coroutines, invokes and Time (for tests).
        public static void Reset()
        {
            foreach (Object o in Object.AllLiveObjects())
            {
                if (o is GameObject go && ReferenceEquals(go.transform.m_Parent, null))
                {
                    Object.DestroyImmediate(go);
                }
            }
            foreach (Object o in Object.AllLiveObjects())
            {
                Object.DestroyImmediate(o);
            }
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_InEndOfFrame = false;
            Time.Clear();
        }

        // Sends OnApplicationPause(paused) to the scripts of every active scene object.
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (!behaviour.m_Destroyed && behaviour.m_Awoken && behaviour.gameObject.IsLive)
                {
                    MethodInfo method = FindMethod(behaviour.GetType(), "OnApplicationPause", 1);
                    if (method != null)
                    {
                        Invoke(behaviour, method, new object[] { paused });
                    }
                }
            }
        }

        // ---- lifecycle ----

        internal static void Register(MonoBehaviour behaviour)
        {
            s_Behaviours.Add(behaviour);
        }

        private static bool CanUpdate(MonoBehaviour behaviour)
        {
            return !behaviour.m_Destroyed && behaviour.m_Enabled && behaviour.m_OnEnableCalled;
        }

        internal static void AwakeAndEnable(MonoBehaviour behaviour)
        {
            if (!behaviour.m_Awoken)
            {
                behaviour.m_Awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.m_Destroyed || !behaviour.gameObject.IsLive)
            {
                return;
            }
            if (behaviour.m_Enabled && !behaviour.m_OnEnableCalled)
            {
                behaviour.m_OnEnableCalled = true;
                Call(behaviour, "OnEnable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour behaviour)
        {
            if (!behaviour.m_Awoken || behaviour.m_Destroyed || ReferenceEquals(behaviour.gameObject, null) || !behaviour.gameObject.IsLive)
            {
                return;
            }
            if (behaviour.m_Enabled && !behaviour.m_OnEnableCalled)
            {
                behaviour.m_OnEnableCalled = true;
                Call(behaviour, "OnEnable");
            }
            else if (!behaviour.m_Enabled && behaviour.m_OnEnableCalled)
            {
                behaviour.m_OnEnableCalled = false;
                Call(behaviour, "OnDisable");
            }
        }

        // After SetActive or SetParent: wake and enable, or disable, the scripts of the subtree.
        internal static void LiveChanged(GameObject go, bool wasLive)
        {
            bool live = go.IsLive;
            if (live && !wasLive)
            {
                Activate(go);
            }
            else if (!live && wasLive)
            {
                Deactivate(go);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                if (!go.IsLive)
                {
                    return;
                }
                if (component is MonoBehaviour behaviour && !behaviour.m_Destroyed)
                {
                    AwakeAndEnable(behaviour);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (go.IsLive && child.gameObject.m_ActiveSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.m_Destroyed)
                {
                    if (behaviour.m_OnEnableCalled)
                    {
                        behaviour.m_OnEnableCalled = false;
                        Call(behaviour, "OnDisable");
                    }
                    StopAllCoroutines(behaviour);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        // OnDisable and OnDestroy (when it was awake), then its coroutines and invokes end.
        internal static void TearDown(MonoBehaviour behaviour)
        {
            if (behaviour.m_TornDown)
            {
                return;
            }
            behaviour.m_TornDown = true;
            if (behaviour.m_OnEnableCalled)
            {
                behaviour.m_OnEnableCalled = false;
                Call(behaviour, "OnDisable");
            }
            if (behaviour.m_Awoken)
            {
                Call(behaviour, "OnDestroy");
            }
            StopAllCoroutines(behaviour);
            CancelInvoke(behaviour);
            s_Behaviours.Remove(behaviour);
        }

        internal static void QueueDestroy(Object obj)
        {
            s_PendingDestroy.Add(obj);
        }

        private static void RunDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] pending = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object obj in pending)
                {
                    Object.DestroyImmediate(obj);
                }
            }
        }

        // ---- calling scripts by reflection ----

        // The method declared by the script's own class or its base classes (private ones too).
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(flags))
                {
                    if (method.Name == name && method.GetParameters().Length == parameterCount && !method.ContainsGenericParameters)
                    {
                        found = method;
                        break;
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        private static void Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name, 0);
            if (method == null)
            {
                return;
            }
            object result = Invoke(behaviour, method, null);
            if (name == "Start" && result is IEnumerator routine && !behaviour.m_Destroyed)
            {
                StartCoroutine(behaviour, routine);
            }
        }

        // Runs a script method; an exception is logged and the frame goes on.
        private static object Invoke(MonoBehaviour behaviour, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                LogException(e);
            }
            return null;
        }

        private static void LogException(Exception e)
        {
            Debug.LogError(Debug.Describe(e));
        }

        internal static void SendMessageTo(MonoBehaviour behaviour, string methodName, object value)
        {
            Type type = behaviour.GetType();
            MethodInfo withValue = FindMethod(type, methodName, 1);
            if (withValue != null)
            {
                Type parameterType = withValue.GetParameters()[0].ParameterType;
                if (value == null || parameterType.IsInstanceOfType(value))
                {
                    object argument = value == null && parameterType.IsValueType ? Activator.CreateInstance(parameterType) : value;
                    Invoke(behaviour, withValue, new[] { argument });
                    return;
                }
            }
            MethodInfo withoutValue = FindMethod(type, methodName, 0);
            if (withoutValue != null)
            {
                Invoke(behaviour, withoutValue, null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner.m_Destroyed || ReferenceEquals(owner.gameObject, null) || !owner.gameObject.IsLive)
            {
                string objectName = ReferenceEquals(owner.gameObject, null) ? owner.GetType().Name : owner.gameObject.name;
                Debug.LogError("Coroutine couldn't be started because the the game object '" + objectName + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine);
            s_Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (ReferenceEquals(coroutine.owner, owner))
                {
                    Finish(coroutine);
                }
            }
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.done = true;
            s_Coroutines.Remove(coroutine);
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        private static void Step(Coroutine coroutine)
        {
            while (!coroutine.done)
            {
                if (coroutine.stack.Count == 0)
                {
                    Finish(coroutine);
                    return;
                }
                IEnumerator top = coroutine.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(coroutine);
                    return;
                }
                if (coroutine.done)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                coroutine.readyFrame = Time.frameCount + 1;
                coroutine.resumeTime = double.NegativeInfinity;
                coroutine.endOfFrame = -1;
                coroutine.waitOperation = null;
                coroutine.waitCoroutine = null;
                if (yielded is WaitForSeconds seconds)
                {
                    coroutine.resumeTime = Time.s_Time + seconds.m_Seconds;
                }
                else if (yielded is WaitForEndOfFrame)
                {
                    coroutine.endOfFrame = s_InEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                }
                else if (yielded is AsyncOperation operation)
                {
                    coroutine.waitOperation = operation;
                }
                else if (yielded is Coroutine other)
                {
                    coroutine.waitCoroutine = other;
                }
                else if (yielded is IEnumerator nested)
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                return;
            }
        }

        private static bool IsReady(Coroutine coroutine)
        {
            if (coroutine.done || coroutine.endOfFrame >= 0 || coroutine.readyFrame > Time.frameCount || Time.s_Time < coroutine.resumeTime)
            {
                return false;
            }
            if (coroutine.waitOperation != null && !coroutine.waitOperation.isDone)
            {
                return false;
            }
            return coroutine.waitCoroutine == null || coroutine.waitCoroutine.done;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                bool ready;
                try
                {
                    ready = IsReady(coroutine);
                }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(coroutine);
                    continue;
                }
                if (ready)
                {
                    Step(coroutine);
                }
            }
        }

        private static void RunEndOfFrame()
        {
            s_InEndOfFrame = true;
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (!coroutine.done && coroutine.endOfFrame >= 0 && coroutine.endOfFrame <= Time.frameCount)
                {
                    coroutine.endOfFrame = -1;
                    Step(coroutine);
                }
            }
            s_InEndOfFrame = false;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            if (FindMethod(owner.GetType(), methodName, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeEntry { owner = owner, method = methodName, time = Time.s_Time + time, repeat = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            s_Invokes.RemoveAll(e => ReferenceEquals(e.owner, owner));
        }

        // Due invokes run once per frame, on disabled and inactive scripts too, as in Unity;
        // a destroyed script's invokes are dropped.
        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(entry))
                {
                    continue;
                }
                if (entry.owner.m_Destroyed)
                {
                    s_Invokes.Remove(entry);
                    continue;
                }
                if (Time.s_Time < entry.time)
                {
                    continue;
                }
                if (entry.repeat > 0f)
                {
                    entry.time += entry.repeat;
                }
                else
                {
                    s_Invokes.Remove(entry);
                }
                Invoke(entry.owner, FindMethod(entry.owner.GetType(), entry.method, 0), null);
            }
        }
    }
}
