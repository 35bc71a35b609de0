using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds simple meshes in code.
/// </summary>
public static class MeshGenerator
{
    /// <summary>
    /// A cone or cylinder around the y axis, centred on the origin, length long. The side and each
    /// cap that is not open get outside faces, inside faces or both; the faces' winding decides
    /// which side is seen (Unity shows the clockwise side).
    /// </summary>
    public static Mesh CreateCone(float topRadius, float bottomRadius, float length, int numCircleSegments, bool openTop, bool openBottom, bool insideRendering, bool outsideRendering)
    {
        int n = Math.Max(3, numCircleSegments);
        float top = length / 2f;
        float bottom = -length / 2f;

        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();

        // Each face set has its own vertices, so normals can be worked out per side later.
        if (outsideRendering)
        {
            AddSide(vertices, triangles, n, topRadius, bottomRadius, top, bottom, false);
            if (!openTop)
            {
                AddCap(vertices, triangles, n, topRadius, top, true, false);
            }
            if (!openBottom)
            {
                AddCap(vertices, triangles, n, bottomRadius, bottom, false, false);
            }
        }
        if (insideRendering)
        {
            AddSide(vertices, triangles, n, topRadius, bottomRadius, top, bottom, true);
            if (!openTop)
            {
                AddCap(vertices, triangles, n, topRadius, top, true, true);
            }
            if (!openBottom)
            {
                AddCap(vertices, triangles, n, bottomRadius, bottom, false, true);
            }
        }

        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        return mesh;
    }

    private static Vector3 RingPoint(float radius, float y, int i, int n)
    {
        double angle = 2.0 * Math.PI * i / n;
        return new Vector3((float)(radius * Math.Cos(angle)), y, (float)(radius * Math.Sin(angle)));
    }

    /// <summary>
    /// Side as quads between the bottom and top rings; inside reverses the winding.
    /// </summary>
    private static void AddSide(List<Vector3> vertices, List<int> triangles, int n, float topRadius, float bottomRadius, float top, float bottom, bool inside)
    {
        int start = vertices.Count;
        for (int i = 0; i < n; i++)
        {
            vertices.Add(RingPoint(bottomRadius, bottom, i, n));
            vertices.Add(RingPoint(topRadius, top, i, n));
        }

        for (int i = 0; i < n; i++)
        {
            int b0 = start + 2 * i;
            int t0 = b0 + 1;
            int b1 = start + 2 * ((i + 1) % n);
            int t1 = b1 + 1;
            AddTriangle(triangles, b0, t0, b1, inside);
            AddTriangle(triangles, t0, t1, b1, inside);
        }
    }

    /// <summary>
    /// Cap as a fan around its centre; its outside faces up for the top and down for the bottom.
    /// </summary>
    private static void AddCap(List<Vector3> vertices, List<int> triangles, int n, float radius, float y, bool isTop, bool inside)
    {
        int center = vertices.Count;
        vertices.Add(new Vector3(0f, y, 0f));
        for (int i = 0; i < n; i++)
        {
            vertices.Add(RingPoint(radius, y, i, n));
        }

        for (int i = 0; i < n; i++)
        {
            int r0 = center + 1 + i;
            int r1 = center + 1 + (i + 1) % n;
            if (isTop)
            {
                AddTriangle(triangles, center, r1, r0, inside);
            }
            else
            {
                AddTriangle(triangles, center, r0, r1, inside);
            }
        }
    }

    private static void AddTriangle(List<int> triangles, int a, int b, int c, bool reversed)
    {
        triangles.Add(a);
        if (reversed)
        {
            triangles.Add(c);
            triangles.Add(b);
        }
        else
        {
            triangles.Add(b);
            triangles.Add(c);
        }
    }
}
