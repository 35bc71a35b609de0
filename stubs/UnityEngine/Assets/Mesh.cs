// Stand-in for Unity's UnityEngine.Mesh (engine not available here).
namespace UnityEngine
{
    /// <summary>Mesh data: vertices and triangles; nothing is drawn.</summary>
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public int[] triangles { get; set; } = new int[0];
    }
}
