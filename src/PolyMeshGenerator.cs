using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A puzzle's model (Modelpgm/&lt;id&gt;.asset): its source mesh cut into numbered triangles.
/// </summary>
public class PolyMeshGenerator : ScriptableObject
{
    [Serializable]
    public class Triangle
    {
        public int index;
        public Vector3[] vertices = new Vector3[3];

        public Vector3 GetTriangleCentre()
        {
            return (vertices[0] + vertices[1] + vertices[2]) / 3f;
        }
    }

    public Mesh _sourceMesh;
    public List<Triangle> _triangles = new List<Triangle>();

    /// <summary>
    /// A mesh of the one triangle, with its vertices around the triangle's centre, so the piece
    /// is placed by moving its transform to that centre.
    /// </summary>
    public static Mesh GeneratedMeshByTriangle(Triangle triangle)
    {
        Vector3 centre = triangle.GetTriangleCentre();
        Mesh mesh = new Mesh();
        mesh.name = "Triangle" + triangle.index;
        mesh.vertices = new Vector3[] { triangle.vertices[0] - centre, triangle.vertices[1] - centre, triangle.vertices[2] - centre };
        mesh.triangles = new int[] { 0, 1, 2 };
        return mesh;
    }
}
