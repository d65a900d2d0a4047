/*
 * After a short wait, merges every active MeshFilter with a mesh on this object and its children
 * into one new mesh on this object's MeshFilter, in this object's local space. Each source mesh is
 * first flattened into a single-submesh copy. The sources are then combined, the child objects
 * destroyed, and a MeshCollider optionally added. Finally the component removes itself, so the
 * merge happens once. Combine is a shorter synchronous variant that skips the flattening and child
 * removal.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class RenroRix_MeshCombine : MonoBehaviour {

    public bool CreateMeshCollider = true;

    private void Start()
    {
        StartCoroutine(CombineCorountine());
    }

    IEnumerator CombineCorountine()
    {
        yield return RenroRix_tool_vars.WAIT_0_1_SEC;
        Matrix4x4 myTransform = transform.worldToLocalMatrix;

        MeshFilter[] baseMesh = GetComponentsInChildren<MeshFilter>();

        // Two passes are used: the first counts filters with a mesh so the array can be sized, and
        // the second fills it.
        int m = 0;
        int foundMesh = 0;
        while (m < baseMesh.Length)
        {
            if (baseMesh[m].sharedMesh != null)
            {
                foundMesh++;
            }
            m++;
        }

        MeshFilter[] validMesh = new MeshFilter[foundMesh];

        m = 0;
        foundMesh = 0;
        while (m < baseMesh.Length)
        {
            if (baseMesh[m].sharedMesh != null)
            {
                validMesh[foundMesh] = baseMesh[m];
                foundMesh++;
            }
            m++;
        }

        CombineInstance[] combine = new CombineInstance[foundMesh];

        int i = 0;
        while (i < foundMesh)
        {
            if(validMesh[i].sharedMesh != null)
            {
                // Every mesh is rebuilt, even a mesh with one submesh. The final combine reads
                // only submesh 0 of each entry, so without this step any further submeshes would
                // be dropped.
                if (validMesh[i].sharedMesh.subMeshCount > 0)
                {
                    CombineInstance[] combineInsub = new CombineInstance[validMesh[i].sharedMesh.subMeshCount];

                    for (int s = 0; s < validMesh[i].sharedMesh.subMeshCount; s++)
                    {
                        combineInsub[s].mesh = validMesh[i].sharedMesh;
                        combineInsub[s].subMeshIndex = s;
                        // worldToLocal times localToWorld of the same transform is the identity,
                        // so the submeshes merge in place without moving.
                        combineInsub[s].transform = validMesh[i].transform.worldToLocalMatrix * validMesh[i].transform.localToWorldMatrix;
                    }

                    Mesh combinedMesh = new Mesh();
                    combinedMesh.CombineMeshes(combineInsub);
                    // Replaces only this filter's mesh reference with the flattened copy. The
                    // original mesh object itself is not edited.
                    validMesh[i].sharedMesh = combinedMesh;                    
                }

                combine[i].mesh = validMesh[i].sharedMesh;
                // Maps the child's vertices into this object's local space, so the merged mesh
                // appears where the parts were.
                combine[i].transform = myTransform * validMesh[i].transform.localToWorldMatrix;
                // Hiding takes effect at once, while Destroy waits until the end of the frame.
                // This object is hidden here too and shown again below.
                validMesh[i].gameObject.SetActive(false);
                // Child objects are destroyed; this object keeps its own entry.
                if (validMesh[i].gameObject != gameObject)
                    Destroy(validMesh[i].gameObject);
                i++;
            }
        }

        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);

        // The collider shares the merged mesh, so it has the same shape as what is drawn.
        if (CreateMeshCollider)
            transform.gameObject.AddComponent<MeshCollider>().sharedMesh = transform.GetComponent<MeshFilter>().mesh;

        transform.gameObject.SetActive(true);
        Destroy(this);
    }

    void Combine()
    {
        Matrix4x4 myTransform = transform.worldToLocalMatrix;
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        // Unlike the coroutine, this keeps all submeshes as one entry each but combines only
        // submesh 0 of each. The hidden children are left in place.
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];
        int i = 0;
        while (i < meshFilters.Length)
        {
            if(meshFilters[i] != null)
            {
                combine[i].mesh = meshFilters[i].sharedMesh;
                combine[i].transform = myTransform * meshFilters[i].transform.localToWorldMatrix;
                meshFilters[i].gameObject.SetActive(false);
            }
            i++;
        }
        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        transform.gameObject.SetActive(true);
        Destroy(this);
    }
}
