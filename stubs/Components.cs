// Unity stand-in: mesh, audio, collider and terrain components, and raycasts.
using System;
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
    /// <summary>
    /// Here mesh returns sharedMesh itself; Unity's mesh getter first gives the object its own
    /// copy.
    /// </summary>
    public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
}

public class MeshRenderer : Component { public bool enabled = true; }

public class MeshCollider : Collider { public Mesh sharedMesh; }

public class AudioSource : Component
{
    float sourceVolume = 1;

    public AudioClip clip;
    public bool isPlaying { get; private set; }
    public float volume { get => sourceVolume; set => sourceVolume = Mathf.Clamp(value, 0, 1); }

    /// <summary>
    /// Playback never ends here, so isPlaying stays true after Play with a clip; Unity clears it
    /// when the clip finishes.
    /// </summary>
    public void Play() => isPlaying = clip != null;
}

public class AudioClip : Object
{
    public AudioClip(string name) => this.name = name;
}

public class Collider : Component { }

public class BoxCollider : Collider { public Vector3 center, size = new Vector3(1, 1, 1); }

public struct RaycastHit { public Collider collider; }

public static class Physics
{
    /// <summary>
    /// Only BoxColliders count, with rotation ignored, and a box that contains the origin is hit;
    /// Unity checks every collider and misses those the ray starts inside.
    /// </summary>
    public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
    {
        List<RaycastHit> hits = new List<RaycastHit>();
        foreach (BoxCollider box in Engine.Active<BoxCollider>())
        {
            Vector3 min = box.transform.position + box.center - box.size * 0.5f, max = min + box.size;
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = origin.n[i], d = direction.n[i], a = (min.n[i] - o) / d, b = (max.n[i] - o) / d;
                near = Math.Max(near, d != 0 ? Math.Min(a, b) : o < min.n[i] || o > max.n[i] ? float.MaxValue : 0);
                far = Math.Min(far, d != 0 ? Math.Max(a, b) : float.MaxValue);
            }
            if (near <= far)
                hits.Add(new RaycastHit { collider = box });
        }
        return hits.ToArray();
    }
}

public class Terrain : Component
{
    public float[,] heights;
    public Vector3 size;

    public static Terrain activeTerrain => Engine.Active<Terrain>().FirstOrDefault();

    public float SampleHeight(Vector3 worldPosition)
    {
        Vector3 p = worldPosition - transform.position;
        int x = (int)MathF.Round(Mathf.Clamp(p.x / size.x, 0, 1) * (heights.GetLength(1) - 1));
        int z = (int)MathF.Round(Mathf.Clamp(p.z / size.z, 0, 1) * (heights.GetLength(0) - 1));
        return heights[z, x] * size.y;
    }
}
