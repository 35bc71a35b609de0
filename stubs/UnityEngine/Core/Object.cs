// Stand-in for Unity's UnityEngine.Object (engine not available here).
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        private static readonly object s_Lock = new object();
        private static readonly SortedDictionary<int, Object> s_Live = new SortedDictionary<int, Object>();
        private static int s_NextId;

        private int m_InstanceID;
        private string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_DestroyPending;

        public Object()
        {
            Register();
        }

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // ---- null semantics: a destroyed object compares equal to null ----

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        // ---- registry ----

        private void Register()
        {
            m_InstanceID = Interlocked.Increment(ref s_NextId);
            lock (s_Lock)
            {
                s_Live[m_InstanceID] = this;
            }
        }

        private void Unregister()
        {
            lock (s_Lock)
            {
                s_Live.Remove(m_InstanceID);
            }
        }

        // Every not-destroyed Object (scene and assets), in creation order.
        internal static IEnumerable<Object> AllLiveObjects()
        {
            lock (s_Lock)
            {
                return new List<Object>(s_Live.Values);
            }
        }

        // Marks the object destroyed; subclasses run their own teardown first.
        internal virtual void DestroyNow()
        {
            MarkDestroyed();
        }

        internal void MarkDestroyed()
        {
            m_Destroyed = true;
            Unregister();
        }

        // ---- destroy ----

        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.m_DestroyPending)
            {
                return;
            }
            obj.m_DestroyPending = true;
            Engine.QueueDestroy(obj);
        }

        /// <summary>
        /// Unity's DestroyImmediate takes an allowDestroyingAssets argument and refuses to destroy
        /// assets without it, while this stub has no such argument and no such check here, so it
        /// tears down whatever live object it is given.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            obj.DestroyNow();
        }

        // Scenes are never unloaded here, so this only marks nothing.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // ---- find ----

        // Scene objects that Find can see: not assets, components on active objects.
        private static bool IsFindable(Object o)
        {
            if (o is GameObject go)
            {
                return !go.IsAsset && go.activeInHierarchy;
            }
            if (o is Component c)
            {
                return !ReferenceEquals(c.gameObject, null) && !c.gameObject.IsAsset && c.gameObject.activeInHierarchy;
            }
            return true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (Object o in AllLiveObjects())
            {
                if (type.IsInstanceOfType(o) && IsFindable(o))
                {
                    found.Add(o);
                }
            }
            // An array of the asked-for type, as the engine gives, so callers may cast it.
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++)
            {
                result[i] = (T)all[i];
            }
            return result;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        // ---- instantiate ----

        public static Object Instantiate(Object original, Transform parent)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject go)
            {
                return Cloner.CloneTree(go, parent, out _);
            }
            if (original is Component component)
            {
                Dictionary<Object, Object> map;
                Cloner.CloneTree(component.gameObject, parent, out map);
                return map[component];
            }
            // A plain (non-scene) object: a field-by-field copy with its own identity.
            Object copy = (Object)original.MemberwiseClone();
            copy.m_DestroyPending = false;
            copy.Register();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }
    }
}
