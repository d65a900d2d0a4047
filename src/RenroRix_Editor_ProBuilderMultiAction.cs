using UnityEngine;

[ExecuteInEditMode]
public class RenroRix_Editor_ProBuilderMultiAction : MonoBehaviour
{
    public bool RUN;
    public string _renameString = "";

    [Header(" - Search")]
    public Transform SearchRoot;

    [Header("Rename")]
    public bool _rename;
    
    [Header("Asign Mesh")]
    public bool _asignMeshData;

    public string _path = "";

    void Update()
    {
        // Works as a one-shot button: the flag clears before the actions run, so each tick runs
        // once.
        if (RUN)
        {
            RUN = false;

            if (_rename)
                Rename();

            if (_asignMeshData)
                Probuilderize();
        }
    }

    void Rename()
    {
        int i = 1;
        // Only direct children of SearchRoot are numbered, starting at 1, e.g. "1-Wall", "2-Wall".
        foreach (Transform t in SearchRoot)
        {
            t.name = i + "-" + _renameString;
            i++;
        }
    }

    void Probuilderize()
    {
#if UNITY_EDITOR
        foreach (Transform t in SearchRoot)
        {
            MeshFilter mf = t.GetComponent<MeshFilter>();
            if (mf == null || mf.sharedMesh == null)
                continue;

            Mesh mesh = Instantiate(mf.sharedMesh);
            UnityEditor.AssetDatabase.CreateAsset(mesh, _path + t.name + ".asset");
            mf.sharedMesh = mesh;
        }
#endif
    }
}
