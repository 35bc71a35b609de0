// Stand-in for Unity's UnityEngine.Physics and RaycastHit (engine not available here): rays against collider boxes only.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics
    {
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
    }
}
