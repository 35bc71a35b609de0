// Stand-in for Unity's UnityEngine.Mesh (engine not available here).
using System;

namespace UnityEngine
{
    /// <summary>Mesh data: vertices, triangles, normals, uv, and the bounds they span.</summary>
    public class Mesh : Object
    {
        private Vector3[] vertexArray = new Vector3[0];
        private int[] triangleArray = new int[0];
        private Vector3[] normalArray = new Vector3[0];
        private Vector2[] uvArray = new Vector2[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])vertexArray.Clone(); }
            set { vertexArray = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])triangleArray.Clone(); }
            set
            {
                int[] t = value == null ? new int[0] : (int[])value.Clone();
                if (t.Length % 3 != 0)
                {
                    Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
                    return;
                }
                foreach (int i in t)
                {
                    if (i < 0 || i >= vertexArray.Length)
                    {
                        Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                        return;
                    }
                }
                triangleArray = t;
            }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])normalArray.Clone(); }
            set { normalArray = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])uvArray.Clone(); }
            set { uvArray = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public Bounds bounds { get; set; }

        public void Clear()
        {
            vertexArray = new Vector3[0];
            triangleArray = new int[0];
            normalArray = new Vector3[0];
            uvArray = new Vector2[0];
            bounds = new Bounds(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
        }

        /// <summary>Each vertex's normal is the normalised sum of its triangles' face normals.</summary>
        public void RecalculateNormals()
        {
            double[] sum = new double[vertexArray.Length * 3];
            for (int t = 0; t + 2 < triangleArray.Length; t += 3)
            {
                Vector3 a = vertexArray[triangleArray[t]];
                Vector3 b = vertexArray[triangleArray[t + 1]];
                Vector3 c = vertexArray[triangleArray[t + 2]];
                double ux = b.x - a.x, uy = b.y - a.y, uz = b.z - a.z;
                double vx = c.x - a.x, vy = c.y - a.y, vz = c.z - a.z;
                double nx = uy * vz - uz * vy, ny = uz * vx - ux * vz, nz = ux * vy - uy * vx;
                for (int k = 0; k < 3; k++)
                {
                    int v = triangleArray[t + k] * 3;
                    sum[v] += nx;
                    sum[v + 1] += ny;
                    sum[v + 2] += nz;
                }
            }
            normalArray = new Vector3[vertexArray.Length];
            for (int v = 0; v < vertexArray.Length; v++)
            {
                double x = sum[v * 3], y = sum[v * 3 + 1], z = sum[v * 3 + 2];
                double len = Math.Sqrt(x * x + y * y + z * z);
                normalArray[v] = len > 1e-12 ? new Vector3((float)(x / len), (float)(y / len), (float)(z / len)) : new Vector3(0f, 0f, 0f);
            }
        }

        /// <summary>The box spanned by the vertices.</summary>
        public void RecalculateBounds()
        {
            if (vertexArray.Length == 0)
            {
                bounds = new Bounds(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
                return;
            }
            float minX = float.MaxValue, minY = float.MaxValue, minZ = float.MaxValue;
            float maxX = float.MinValue, maxY = float.MinValue, maxZ = float.MinValue;
            foreach (Vector3 v in vertexArray)
            {
                minX = Math.Min(minX, v.x); minY = Math.Min(minY, v.y); minZ = Math.Min(minZ, v.z);
                maxX = Math.Max(maxX, v.x); maxY = Math.Max(maxY, v.y); maxZ = Math.Max(maxZ, v.z);
            }
            bounds = new Bounds(
                new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, (minZ + maxZ) / 2f),
                new Vector3(maxX - minX, maxY - minY, maxZ - minZ));
        }
    }
}
