// Stand-in for Unity's UnityEngine.Collider and BoxCollider (engine not available here): boxes for Physics.Raycast, no simulation.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        /// <summary>
        /// World box that rays are tested against: for a plain collider a unit box at the object's
        /// position scaled by its scale (and its parents'); rotation is ignored.
        /// </summary>
        public virtual Bounds bounds
        {
            get { return Physics.WorldBox(transform, Vector3.zero, new Vector3(1f, 1f, 1f)); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        public override Bounds bounds
        {
            get { return Physics.WorldBox(transform, center, size); }
        }
    }
}
