// Stand-in for Unity's meshes and mesh components: not Unity itself.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Mesh : Object
{
    public Vector3[] vertices = new Vector3[0];
    internal List<int[]> subMeshes = new List<int[]>();

    public int[] triangles => subMeshes.SelectMany(t => t).ToArray();
    public int subMeshCount => subMeshes.Count;

    public void SetTriangles(int[] triangles, int submesh)
    {
        while (subMeshes.Count <= submesh)
            subMeshes.Add(new int[0]);
        subMeshes[submesh] = triangles;
    }

    public void CombineMeshes(CombineInstance[] combine)
    {
        List<Vector3> combinedVertices = new List<Vector3>();
        List<int> combinedTriangles = new List<int>();
        foreach (CombineInstance c in combine)
        {
            int offset = combinedVertices.Count;
            combinedVertices.AddRange(c.mesh.vertices.Select(c.transform.MultiplyPoint3x4));
            combinedTriangles.AddRange(c.mesh.subMeshes[c.subMeshIndex].Select(t => t + offset));
        }
        vertices = combinedVertices.ToArray();
        subMeshes = new List<int[]> { combinedTriangles.ToArray() };
    }
}

public struct CombineInstance
{
    public Mesh mesh;
    public int subMeshIndex;
    public Matrix4x4 transform;
}

public class MeshFilter : Component
{
    public Mesh sharedMesh;
    public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
}

public class MeshRenderer : Component
{
    public bool enabled = true;
}

public class MeshCollider : Component
{
    public Mesh sharedMesh;
}
