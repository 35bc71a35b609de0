// Stand-in for Unity's UnityEngine.Collider and BoxCollider (engine not available here): boxes for Physics.Raycast, no simulation.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>
        /// World box that rays are tested against: a unit box at the object's position scaled by its
        /// scale and its parents'; rotation is ignored.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                float sx = 1f, sy = 1f, sz = 1f;
                for (Transform p = transform; p != null; p = p.parent)
                {
                    Vector3 s = p.localScale;
                    sx *= s.x;
                    sy *= s.y;
                    sz *= s.z;
                }
                return new Bounds(transform.position, new Vector3(Mathf.Abs(sx), Mathf.Abs(sy), Mathf.Abs(sz)));
            }
        }
    }

    /// <summary>A unit box (center and size are not kept).</summary>
    public class BoxCollider : Collider
    {
    }
}
