// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer and MeshFilter (engine not available here): state only, nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        // Materials this renderer copied for itself (or was given through material/materials), so they are
        // not copied again.
        private Material[] m_Owned = new Material[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                    m_Owned = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                m_Owned = new Material[m_Materials.Length];
            }
        }

        /// <summary>
        /// This renderer's own copy of its first material: the shared one is copied on first access, as
        /// Unity does, so changing it leaves other users of the shared material alone. Null without one.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                {
                    return null;
                }
                return OwnCopy(0);
            }
            set
            {
                sharedMaterial = value;
                m_Owned[0] = value;
            }
        }

        public Material[] materials
        {
            get
            {
                Material[] result = new Material[m_Materials.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = OwnCopy(i);
                }
                return result;
            }
            set
            {
                sharedMaterials = value;
                m_Owned = (Material[])m_Materials.Clone();
            }
        }

        /// <summary>A box at the object's world position, as large as its scale (a unit mesh).</summary>
        public Bounds bounds
        {
            get { return Physics.WorldBox(transform, Vector3.zero, new Vector3(1f, 1f, 1f)); }
        }

        private Material OwnCopy(int index)
        {
            Material shared = m_Materials[index];
            if (shared == null)
            {
                return null;
            }
            if (!ReferenceEquals(shared, m_Owned[index]))
            {
                Material copy = new Material(shared);
                copy.name = shared.name + " (Instance)";
                m_Materials[index] = copy;
                m_Owned[index] = copy;
            }
            return m_Materials[index];
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>The same mesh as sharedMesh (no per-object copy is made here).</summary>
        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }
}
