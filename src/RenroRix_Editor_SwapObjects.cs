/*
 * Editor-time batch tool for objects placed exactly three levels deep, as each SearchRoot entry,
 * then its groups, then the objects themselves. Setting run acts as a one-shot button. The enabled
 * steps run in a fixed order: swap, duplicate removal, renaming, POI listing, terrain snapping,
 * road clearing and deletion. Swap, duplicate removal and road clearing only queue objects in
 * toDestroy. DestroyGO deletes them last, so one run with _destroyGO set removes everything queued
 * earlier in that same run.
 */
using A_Game;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

[ExecuteInEditMode]
public class RenroRix_Editor_SwapObjects : MonoBehaviour
{
    public bool run;
    public bool _swap;
    public bool _removeDuplicity;
    public bool _destroyGO;
    public bool _snapToTerrain;
    public bool _removeObjectFromRoads;
    public bool _renameCount;
    public bool _getAllPOIS;

    /// <summary>
    /// This is compared against the squared distance, so 0.0001 treats points within 0.01 units as
    /// the same position.
    /// </summary>
    public float V3EqualDistance = 0.0001f;

    public List<Transform> SearchRoot = new List<Transform>();

    [Header("SWAP OBJECTS")]
    public bool replace;
    public bool destroy;

    [Header(" - Search")]
    public A_WorldSectorsOrganize SECTORS;

    public GameObject GoToSearch;
    [Header(" - Replace")]
    public List<GameObject> GoToReplace = new List<GameObject>();
    public Transform NewParent;
    [Header(" - Next")]
    public float GroundLevel;

    [Header("POIS ORGANIZE")]
    public List<A_POI_Data> ALL_POIS = new List<A_POI_Data>();

    /// <summary>
    /// Shared queue filled by several steps. Only DestroyGO empties it, so queued objects stay
    /// listed across runs until that step runs.
    /// </summary>
    private List<GameObject> toDestroy = new List<GameObject>();

    [Serializable]
    public class A_POI_Data
    {
        [Header("Base")]
        public GameObject CurrentPOI;
        public int POI_ID;
    }

    void Update()
    {
        if (run)
        {
            // The flag is cleared first, so each tick that sees it set runs the chosen steps once.
            run = false;

            if (_swap)
                Swap();

            if (_removeDuplicity)
                removeDuplicity();

            if (_renameCount)
                RenameCount();

            if (_getAllPOIS)
                GetAllPOIS();

            if (_snapToTerrain)
                SnapToTerrain();

            if (_removeObjectFromRoads)
                RemoveObjectFromRoads();

            // Runs after every queuing step so that objects queued in this run are removed in the
            // same tick.
            if (_destroyGO)
                DestroyGO();
        }
    }

    /// <summary>
    /// POI_ID is the position of the group within its root, counting from 1. For example, every
    /// object under a root's second group gets 2. Numbering restarts for each root.
    /// </summary>
    void GetAllPOIS()
    {
        ALL_POIS.Clear();

        foreach (Transform t in SearchRoot)
        {
            int c = 1;
            foreach (Transform t1 in t.transform)
            {
                foreach (Transform t2 in t1.transform)
                {
                    A_POI_Data POI = new A_POI_Data();
                    POI.CurrentPOI = t2.gameObject;
                    POI.POI_ID = c;
                    ALL_POIS.Add(POI);
                }
                c++;
            }
        }
    }

    void RenameCount()
    {
        foreach (Transform group in SearchRoot)
        {
            // This is the sum of grandchild counts. For example, groups with 3 and 12 objects
            // become "A - 03" and "B - 12", and their root gets " - 15".
            int header = 0;
            foreach (Transform child in group.transform)
            {
                int subChilds = 0;
                foreach (Transform t in child.transform)
                {
                    subChilds++;
                }

                header += subChilds;
                child.gameObject.name = NameWithCount(child.gameObject, subChilds);
            }
            group.gameObject.name = NameWithCount(group.gameObject, header);
        }
    }

    string NameWithCount(GameObject GO, int i)
    {
        string s = GO.name;
        // A name that ends in an earlier count, e.g. "Trees - 07", is cut at its last " - ".
        int cut = s.LastIndexOf(" - ");
        // NumberStyles.None accepts digits only. So "Trees - 07" has its old count replaced, while
        // "Trees - A" keeps its text and gains a new " - 03". Counts under 10 are padded to two
        // digits.
        if (cut >= 0 && uint.TryParse(s.Substring(cut + 3), NumberStyles.None, null, out _))
        {
            s = s.Substring(0, cut) + " - ";

            if (i >= 10)
                s += i;
            if (i < 10)
                s += "0" + i;
        }
        else
        {
            if (i >= 10)
                s += " - " + i;
            if (i < 10)
                s += " - 0" + i;
        }        

        return s;
    }

    /// <summary>
    /// Collects exactly the third level. Deeper descendants and the groups themselves are not
    /// included.
    /// </summary>
    List<Transform> PlacedObjects()
    {
        List<Transform> placed = new List<Transform>();
        foreach (Transform root in SearchRoot)
            foreach (Transform group in root)
                foreach (Transform t in group)
                    placed.Add(t);
        return placed;
    }

    void Swap()
    {
        foreach (Transform t in PlacedObjects())
        {
            // Matches on the exact name. Copies are given the prefab's name, so they can be found
            // by name on a later run.
            if (t.name != GoToSearch.name)
                continue;

            if (replace)
            {
                // The integer Random.Range excludes its upper bound, so each prefab in the list
                // can be picked. The copy keeps x, z and rotation but is set to GroundLevel
                // height.
                GameObject newGO = GoToReplace[UnityEngine.Random.Range(0, GoToReplace.Count)];
                Instantiate(newGO, new Vector3(t.position.x, GroundLevel, t.position.z), t.rotation, NewParent).name = newGO.name;
            }
            if (destroy)
                toDestroy.Add(t.gameObject);
        }
    }

    void DestroyGO()
    {
        foreach (GameObject go in toDestroy)
            if (go != null)
                DestroyImmediate(go);
        toDestroy.Clear();
    }

    void removeDuplicity()
    {
        List<Transform> placed = PlacedObjects();
        // Each object is compared with all the objects before it. The first object at a position
        // is kept. For example, with A, B and C on one spot, B and C are queued.
        for (int i = 1; i < placed.Count; i++)
            for (int j = 0; j < i; j++)
                if (V3Equal(placed[i].position, placed[j].position))
                {
                    toDestroy.Add(placed[i].gameObject);
                    break;
                }
    }

    bool V3Equal(Vector3 a, Vector3 b)
    {
        return Vector3.SqrMagnitude(a - b) < V3EqualDistance;
    }

    void SnapToTerrain()
    {
        Terrain terrain = Terrain.activeTerrain;
        foreach (Transform t in PlacedObjects())
        {
            Vector3 p = t.position;
            // SampleHeight gives a height relative to the terrain, so the terrain's own y is added
            // to get world height. Only the active terrain is used.
            p.y = terrain.SampleHeight(p) + terrain.transform.position.y;
            t.position = p;
        }
    }

    void RemoveObjectFromRoads()
    {
        foreach (Transform t in PlacedObjects())
            foreach (RaycastHit hit in Physics.RaycastAll(t.position + Vector3.up, Vector3.down))
                if (hit.collider.gameObject.name.Contains("Road"))
                {
                    toDestroy.Add(t.gameObject);
                    break;
                }
    }
}
