// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer and MeshFilter (engine not available here): state only, nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_Shared;
        // The copy this renderer made for itself (or was given through material), so it is not copied again.
        private Material m_Own;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Shared; }
            set { m_Shared = value; }
        }

        /// <summary>
        /// This renderer's own copy of its material: the shared one is copied on first access, as Unity
        /// does, so changing it leaves other users of the shared material alone. Null without one.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Shared != null && !ReferenceEquals(m_Shared, m_Own))
                {
                    m_Own = new Material(m_Shared);
                    m_Own.name = m_Shared.name + " (Instance)";
                    m_Shared = m_Own;
                }
                return m_Shared;
            }
            set
            {
                m_Shared = value;
                m_Own = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        /// <summary>The mesh as given (no per-object copy is made here).</summary>
        public Mesh mesh { get; set; }
    }
}
