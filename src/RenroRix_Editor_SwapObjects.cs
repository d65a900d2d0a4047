using A_Game;
using System;
using System.Collections.Generic;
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
        // One-shot trigger; the actions run in the fixed order below.
        if (run)
        {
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

            if (_destroyGO)
                DestroyGO();
        }
    }

    void GetAllPOIS()
    {
        ALL_POIS.Clear();

        foreach (Transform t in SearchRoot)
        {
            // The ID counts second-level groups under each root, starting again at 1 for each
            // root, so every grandchild in the same group shares one ID.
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
            // Total of grandchildren, which becomes the count on the group's own name.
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
        // A name holding "-" is taken to end in a count written earlier, e.g. "Trees - 07"; its
        // last five characters are cut and the new count appended. A name with "-" but fewer
        // characters than that throws.
        if (s.Contains("-"))
        {
            // A three-digit count makes the cut six characters, e.g. "Trees - 120" keeps "Trees".
            if (i >= 100)
                s = s.Substring(0, s.Length - 6) + " - ";
            else
                s = s.Substring(0, s.Length - 5) + " - ";

            if (i >= 10)
                s += i;
            // Counts under ten get a leading zero, so 7 becomes "07".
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

    void Swap()
    {
    }

    void DestroyGO()
    {
    }

    void removeDuplicity()
    {
    }

    bool V3Equal(Vector3 a, Vector3 b)
    {
        // Compares the squared distance, so the threshold 0.0001 means a distance of 0.01.
        return Vector3.SqrMagnitude(a - b) < V3EqualDistance;
    }

    void SnapToTerrain()
    {
    }

    void RemoveObjectFromRoads()
    {
    }
}
