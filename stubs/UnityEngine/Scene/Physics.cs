// Stand-in for Unity's UnityEngine.Physics, RaycastHit and LayerMask (engine not available here): rays against collider boxes only.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Vector3 point { get; internal set; }

        public float distance { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>
        /// Tests the ray against every enabled collider on an active scene object whose layer is in
        /// layerMask, using the collider's bounds; the nearest hit within maxDistance wins. A box the ray
        /// starts inside is not hit, as in Unity.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float best = maxDistance;
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider col = o as Collider;
                if (col == null || !col.enabled || !col.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if ((layerMask & (1 << col.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                if (HitBox(ray, col.bounds, out distance) && distance <= best)
                {
                    best = distance;
                    found = true;
                    hitInfo.collider = col;
                    hitInfo.distance = distance;
                    hitInfo.point = ray.origin + ray.direction * distance;
                }
            }
            return found;
        }

        // Slab test: the distance along the ray where it enters the box.
        private static bool HitBox(Ray ray, Bounds box, out float distance)
        {
            distance = 0f;
            Vector3 min = box.min;
            Vector3 max = box.max;
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z };
            float[] ds = { d.x, d.y, d.z };
            float[] mins = { min.x, min.y, min.z };
            float[] maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (ds[i] == 0f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i];
                float t2 = (maxs[i] - os[i]) / ds[i];
                if (t1 > t2)
                {
                    float t = t1;
                    t1 = t2;
                    t2 = t;
                }
                if (t1 > enter)
                {
                    enter = t1;
                }
                if (t2 < exit)
                {
                    exit = t2;
                }
            }
            if (enter < 0f || enter > exit)
            {
                return false;
            }
            distance = enter;
            return true;
        }

        /// <summary>
        /// An axis-aligned box at the transform's world position (plus center), sized by size times the
        /// scales of the transform and its parents.
        /// </summary>
        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            float sx = 1f, sy = 1f, sz = 1f;
            for (Transform p = t; p != null; p = p.parent)
            {
                Vector3 s = p.localScale;
                sx *= s.x;
                sy *= s.y;
                sz *= s.z;
            }
            Vector3 c = t.position + new Vector3(center.x * sx, center.y * sy, center.z * sz);
            return new Bounds(c, new Vector3(Mathf.Abs(size.x * sx), Mathf.Abs(size.y * sy), Mathf.Abs(size.z * sz)));
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers; the others have no name.
        private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>
        {
            { 0, "Default" },
            { 1, "TransparentFX" },
            { 2, "Ignore Raycast" },
            { 4, "Water" },
            { 5, "UI" },
        };

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static string LayerToName(int layer)
        {
            string name;
            return s_Names.TryGetValue(layer, out name) ? name : "";
        }

        public static int NameToLayer(string layerName)
        {
            foreach (KeyValuePair<int, string> pair in s_Names)
            {
                if (pair.Value == layerName)
                {
                    return pair.Key;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
