// Stand-in for Unity's UnityEngine.GameObject (engine not available here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAssetRoot;
        internal bool m_Destroying;

        public GameObject(string name)
            : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name, false)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        private GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAssetRoot = asset;
            Attach(new Transform());
        }

        // An asset object (prefab or loaded asset): outside the scene, no lifecycle calls, not found by Find.
        internal static GameObject CreateAsset(string name)
        {
            return new GameObject(name, true);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)m_Components[0]; } }
        /// <summary>
        /// This stub accepts any integer as a layer. Unity only allows layers 0 to 31 and reports
        /// an error for any other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// This stub accepts any string as a tag. Unity throws when a tag that is not defined in
        /// the project's tag list is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf)
                {
                    return false;
                }
                Transform parent = transform.m_Parent;
                return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
            }
        }

        // An object is an asset when its root is.
        internal bool IsAsset
        {
            get { return transform.root.gameObject.m_IsAssetRoot; }
        }

        // In the scene, active in hierarchy and not destroyed: its components get lifecycle calls.
        internal bool IsLive
        {
            get { return !m_Destroyed && !IsAsset && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool wasLive = IsLive;
            m_ActiveSelf = value;
            Engine.LiveChanged(this, wasLive);
        }

        // ---- components ----

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Register(behaviour);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType))
            {
                throw new ArgumentException("AddComponent asking for invalid type " + componentType);
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform))
                {
                    return ReplaceTransformWithRect();
                }
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            if (componentType.IsAbstract)
            {
                Debug.LogError("Cannot add component of type '" + componentType.Name + "': it is abstract.");
                return null;
            }
            // This stub reads only m_Type0 of each RequireComponent. Unity's attribute can name up
            // to three types and adds every missing one.
            foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (component is MonoBehaviour behaviour && IsLive)
            {
                Engine.AwakeAndEnable(behaviour);
            }
            return component;
        }

        // The object's Transform becomes a RectTransform, keeping its place, children and local values.
        internal RectTransform ReplaceTransformWithRect()
        {
            Transform old = transform;
            if (old is RectTransform existing)
            {
                return existing;
            }
            RectTransform rect = new RectTransform();
            rect.m_GameObject = this;
            rect.m_Parent = old.m_Parent;
            if (!ReferenceEquals(old.m_Parent, null))
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rect;
                rect.m_Children.Add(child);
            }
            old.m_Children.Clear();
            rect.m_LocalRotation = old.m_LocalRotation;
            rect.m_LocalScale = old.m_LocalScale;
            rect.localPosition = old.m_LocalPosition;
            m_Components[0] = rect;
            old.MarkDestroyed();
            return rect;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        // By class name, simple or full (base classes count too).
        public Component GetComponent(string type)
        {
            foreach (Component component in m_Components)
            {
                for (Type t = component.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == type || t.FullName == type)
                    {
                        return component;
                    }
                }
            }
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> found = new List<Component>();
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    found.Add(component);
                }
            }
            return found.ToArray();
        }

        public T[] GetComponents<T>()
        {
            return Cast<T>(GetComponents(typeof(T)));
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            Component own = GetComponent(type);
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transform.m_Children)
            {
                Component found = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(type, includeInactive, found);
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(GetComponents(type));
            foreach (Transform child in transform.m_Children)
            {
                child.gameObject.CollectInChildren(type, includeInactive, found);
            }
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    Component found = t.gameObject.GetComponent(type);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        private static T[] Cast<T>(Component[] components)
        {
            T[] result = new T[components.Length];
            for (int i = 0; i < components.Length; i++)
            {
                result[i] = (T)(object)components[i];
            }
            return result;
        }

        // ---- messages ----

        // Calls the named method (public or not, with no parameter or one) on every script of the object.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            // When no script has the named method, nothing is logged here. Unity's default
            // RequireReceiver option reports an error in that case.
            foreach (Component component in m_Components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.m_Destroyed)
                {
                    Engine.SendMessageTo(behaviour, methodName, value);
                }
            }
        }

        // ---- find ----

        // By name, or by path: "/Root/Child" from a root object, "A/B" from any object named A.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool rooted = name.StartsWith("/", StringComparison.Ordinal);
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (Object o in AllLiveObjects())
            {
                if (!(o is GameObject go) || go.IsAsset || go.name != first || (rooted && !ReferenceEquals(go.transform.m_Parent, null)))
                {
                    continue;
                }
                GameObject target = go;
                if (rest != null)
                {
                    Transform child = go.transform.Find(rest);
                    target = ReferenceEquals(child, null) ? null : child.gameObject;
                }
                if (!ReferenceEquals(target, null) && target.activeInHierarchy)
                {
                    return target;
                }
            }
            return null;
        }


        // ---- destroy ----

        internal override void DestroyNow()
        {
            if (m_Destroyed || m_Destroying)
            {
                return;
            }
            Transform parent = transform.m_Parent;
            DestroyTree();
            if (!ReferenceEquals(parent, null))
            {
                parent.m_Children.Remove(transform);
            }
        }

        // Each component gets OnDisable/OnDestroy, then the children go, then the object.
        private void DestroyTree()
        {
            m_Destroying = true;
            foreach (Component component in m_Components.ToArray())
            {
                component.DestroyNow();
            }
            foreach (Transform child in transform.m_Children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            MarkDestroyed();
        }
    }
}
