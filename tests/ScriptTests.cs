/*
 * Checks the RenroRix scripts by building small scenes of GameObjects, setting a script's public
 * fields, stepping frames through Engine.Frame, and asserting on the resulting positions, names,
 * activity and destruction. Engine keeps its objects, coroutines and time in static fields, so the
 * constructor clears them before every test, and the assembly attribute turns off parallel runs.
 * Go, Placed and Triangle build scenes and meshes, and Swapper presets the editor swap tool that
 * the last tests share.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before each one.
    /// </summary>
    public ScriptTests() => Engine.Clear();

    static GameObject Go(string name, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        return g;
    }

    /// <summary>
    /// Time.time grows by frames times deltaTime, since timeScale is 1 after Clear: Run(3, 2) moves
    /// it forward six seconds.
    /// </summary>
    static void Run(int frames, float deltaTime = 0.1f)
    {
        for (int i = 0; i < frames; i++)
            Engine.Frame(deltaTime);
    }

    /// <summary>
    /// Only vertices 0 to 2 are indexed in submesh 0; vertex 3 serves a second submesh that a test
    /// may add.
    /// </summary>
    static Mesh Triangle()
    {
        Mesh mesh = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0) } };
        mesh.SetTriangles(new[] { 0, 1, 2 }, 0);
        return mesh;
    }

    /// <summary>
    /// Placed(2, 1) gives Forest, with Group0 holding trees at x=0 and x=1 and Group1 holding one
    /// tree at x=10; the groups sit at the origin, so these world positions equal the local ones.
    /// </summary>
    static Transform Placed(params int[] groupSizes)
    {
        Transform root = Go("Forest").transform;
        for (int g = 0; g < groupSizes.Length; g++)
        {
            Transform group = Go("Group" + g, root).transform;
            for (int i = 0; i < groupSizes[g]; i++)
                Go("Tree", group).transform.position = new Vector3(g * 10 + i, 0, 0);
        }
        return root;
    }

    static RenroRix_Editor_SwapObjects Swapper(params Transform[] roots)
    {
        RenroRix_Editor_SwapObjects tool = Go("tool").AddComponent<RenroRix_Editor_SwapObjects>();
        tool.SearchRoot.AddRange(roots);
        tool.run = tool._destroyGO = true;
        return tool;
    }

    [Fact]
    public void AudioFadeFadesInToTheAwakeVolume()
    {
        GameObject g = Go("music");
        // Adding the component while the object is inactive delays Awake until SetActive(true),
        // which comes after the source volume is set to 0.5.
        g.SetActive(false);
        RenroRix_AudioFade fade = g.AddComponent<RenroRix_AudioFade>();
        fade.AS = g.AddComponent<AudioSource>();
        fade.AS.volume = 0.5f;
        g.SetActive(true);
        Run(1, 2);
        // Time is 2 s after one frame; by 8 s the volume must be back at 0.5 and the component
        // destroyed, which == null detects.
        Assert.Equal(0.2f, fade.AS.volume);
        Run(3, 2);
        Assert.True(fade.AS.volume == 0.5f && fade == null);
    }

    [Fact]
    public void DeactivateObjectActsAtAwake()
    {
        GameObject[] g = { Go("hidden"), Go("gone"), Go("unseen"), Go("bare") };
        for (int i = 0; i < 4; i++)
        {
            g[i].AddComponent<MeshRenderer>();
            g[i].SetActive(false);
            RenroRix_DeactivateObject deactivate = g[i].AddComponent<RenroRix_DeactivateObject>();
            // i/2 and i%2 give _what values 0,0,1,1 with _destroy false,true,false,true, so each
            // enum value is tried with and without destroying.
            deactivate._what = (RenroRix_DeactivateObject._whatEnum)(i / 2);
            deactivate._destroy = i % 2 == 1;
            g[i].SetActive(true);
        }
        Run(1);
        // Value 0 is expected to deactivate or destroy the object, and value 1 to disable the
        // renderer or remove it.
        Assert.True(!g[0].activeSelf && g[1] == null && g[2].activeSelf && !g[2].GetComponent<MeshRenderer>().enabled);
        Assert.True(g[3] != null && g[3].GetComponent<MeshRenderer>() == null);
    }

    [Fact]
    public void DestroyMeWaitsTimeToDestroy()
    {
        GameObject g = Go("shell");
        g.AddComponent<RenroRix_DestroyMe>().TimeToDestroy = 1;
        // Time reaches 1.0 after two half-second frames with the object still present, and 1.5
        // after the third, when it must be gone.
        Run(2, 0.5f);
        Assert.False(g == null);
        Run(1, 0.5f);
        Assert.True(g == null);
    }

    [Fact]
    public void FixRotateResetsWorldRotation()
    {
        Transform parent = Go("parent").transform, t = Go("fixed", parent).transform;
        RenroRix_FixRotate fix = t.gameObject.AddComponent<RenroRix_FixRotate>();
        parent.rotation = Quaternion.Euler(0, 90, 0);
        Run(1);
        // The parent is turned 90° about y, yet after one frame the child's world rotation must be
        // back to identity.
        Assert.True(t.rotation == Quaternion.identity);
        t.localRotation = Quaternion.identity;
        Run(1);
        // Resetting the local rotation makes the world rotation the parent's 90° again; without
        // inUpdate, no later frame corrects it.
        Assert.False(t.rotation == Quaternion.identity);
        fix.inUpdate = true;
        Run(1);
        Assert.True(t.rotation == Quaternion.identity);
    }

    [Fact]
    public void FlickObjectFlicksWhileEnabled()
    {
        GameObject g = Go("flicker");
        g.SetActive(false);
        RenroRix_FlickObject flick = g.AddComponent<RenroRix_FlickObject>();
        GameObject lamp = flick._gameObject = Go("lamp");
        MeshRenderer bulb = flick._meshRenderer = Go("bulb").AddComponent<MeshRenderer>();
        g.SetActive(true);
        // With one-second frames, lamp and bulb are both on after the first frame, and both must
        // end off once the component is disabled.
        Run(1, 1);
        Assert.True(lamp.activeSelf && bulb.enabled);
        Run(1, 1);
        flick.enabled = false;
        Run(3, 1);
        Assert.False(lamp.activeSelf || bulb.enabled);
    }

    [Fact]
    public void FreezeTransformHoldsChosenValues()
    {
        Transform t = Go("frozen").transform;
        t.gameObject.AddComponent<RenroRix_FreezeTransform>().Position = true;
        t.localPosition = new Vector3(5, 5, 5);
        t.localRotation = Quaternion.Euler(0, 45, 0);
        Run(1);
        // Only Position is frozen: the local position must return to (0,0,0) while the 45°
        // rotation stays.
        Assert.True(t.localPosition == new Vector3(0, 0, 0) && t.localRotation == Quaternion.Euler(0, 45, 0));
    }

    [Fact]
    public void MeshCombineMergesIntoLocalSpace()
    {
        GameObject house = Go("house"), wall = Go("wall", house.transform);
        house.AddComponent<MeshFilter>().sharedMesh = Triangle();
        wall.AddComponent<MeshFilter>().sharedMesh = Triangle();
        wall.GetComponent<MeshFilter>().sharedMesh.SetTriangles(new[] { 1, 2, 3 }, 1);
        wall.transform.localPosition = new Vector3(0, 2, 0);
        house.transform.position = new Vector3(0, 0, 5);
        house.AddComponent<RenroRix_MeshCombine>();
        Run(2);
        Mesh combined = house.GetComponent<MeshFilter>().mesh;
        // This matches three combine entries (house submesh 0, wall submesh 0, wall submesh 1),
        // each appending all four vertices, so offsets 0, 4 and 8 turn the last entry's 1,2,3 into
        // 9,10,11.
        Assert.Equal(new[] { 0, 1, 2, 4, 5, 6, 9, 10, 11 }, combined.triangles);
        // Vertex 5 is the wall's (1,0,0) moved by its local (0,2,0); the house's z=5 does not
        // appear, so the vertices end up in the house's local space.
        Assert.True(combined.vertices[1] == new Vector3(1, 0, 0) && combined.vertices[5] == new Vector3(1, 2, 0) && wall == null && house.activeSelf);
        Assert.True(combined == house.GetComponent<MeshCollider>().sharedMesh && house.GetComponent<RenroRix_MeshCombine>() == null);
    }

    [Fact]
    public void MoveObjectSlidesToMoveToZ()
    {
        RenroRix_MoveObject mover = Go("door").AddComponent<RenroRix_MoveObject>();
        mover.MoveGo = mover.transform;
        mover.transform.localPosition = new Vector3(0.5f, 0.25f, 0);
        mover.MoveToZ = 0.5f;
        mover.AS = mover.gameObject.AddComponent<AudioSource>();
        mover.Sounds.Add(new AudioClip("creak"));
        // Move must start a sound at once; z must then go from 0 to 0.5 within two 0.25 s frames
        // and on to 1.5 within four more, with x and y untouched.
        mover.Move();
        Assert.True(mover.AS.isPlaying);
        Run(2, 0.25f);
        Assert.True(mover._moveFinish && mover.transform.localPosition == new Vector3(0.5f, 0.25f, 0.5f));
        mover.MoveToZ = 1.5f;
        mover.Move();
        Run(4, 0.25f);
        Assert.True(mover.transform.localPosition == new Vector3(0.5f, 0.25f, 1.5f));
    }

    [Fact]
    public void ProBuilderRenameNumbersChildren()
    {
        Transform root = Placed(1, 1);
        RenroRix_Editor_ProBuilderMultiAction tool = Go("tool").AddComponent<RenroRix_Editor_ProBuilderMultiAction>();
        tool.SearchRoot = root;
        tool._rename = tool.RUN = true;
        tool._renameString = "Wall";
        Run(1);
        // The direct children are expected to be named by their 1-based index, a dash and
        // _renameString.
        Assert.Equal("1-Wall 2-Wall", root.GetChild(0).name + " " + root.GetChild(1).name);
    }

    [Fact]
    public void ProBuilderAssignsSavedMeshCopies()
    {
        Transform root = Placed(0, 0, 0);
        MeshFilter first = root.GetChild(0).gameObject.AddComponent<MeshFilter>(), second = root.GetChild(1).gameObject.AddComponent<MeshFilter>();
        Mesh shared = first.sharedMesh = second.sharedMesh = Triangle();
        root.GetChild(2).gameObject.AddComponent<MeshFilter>();
        RenroRix_Editor_ProBuilderMultiAction tool = Go("tool").AddComponent<RenroRix_Editor_ProBuilderMultiAction>();
        tool.SearchRoot = root;
        tool._asignMeshData = tool.RUN = true;
        Run(1);
        // Each group's shared mesh must be replaced by its own copy, named after the group and
        // keeping the three triangle indices.
        Assert.Equal("Group0 Group1 3", first.sharedMesh.name + " " + second.sharedMesh.name + " " + first.sharedMesh.triangles.Length);
        Assert.True(first.sharedMesh != shared && second.sharedMesh != first.sharedMesh);
    }

    [Fact]
    public void SwapRenameCountWritesCounts()
    {
        Transform forest = Placed(3, 1, 100);
        forest.GetChild(0).name = "Sci-Fi props";
        forest.GetChild(1).name = "A-B";
        forest.GetChild(2).name = "Trees - 99";
        RenroRix_Editor_SwapObjects tool = Swapper(forest);
        tool._renameCount = true;
        Run(1);
        Go("Tree", forest.GetChild(0));
        tool.run = true;
        Run(1);
        // After a tree is added between runs, Forest counts 3+1+100+1 = 105 trees, not groups;
        // counts pad to two digits, A-B keeps its dash, ' - 99' gives way to ' - 100', and the
        // second run replaces the first run's suffix.
        Assert.Equal("Forest - 105 Sci-Fi props - 04 A-B - 01 Trees - 100", string.Join(" ", forest.name, forest.GetChild(0).name, forest.GetChild(1).name, forest.GetChild(2).name));
    }

    [Fact]
    public void SwapGetAllPOISNumbersGroups()
    {
        Transform first = Placed(2, 1);
        RenroRix_Editor_SwapObjects tool = Swapper(first, Placed(1));
        tool._getAllPOIS = true;
        Run(1);
        // IDs number groups from 1 within each root: the first root's Group0 trees get 1 and 1 and
        // its Group1 tree gets 2, then the second root starts again at 1.
        Assert.Equal(new[] { 1, 1, 2, 1 }, tool.ALL_POIS.ConvertAll(p => p.POI_ID));
        Assert.Same(first.GetChild(1).GetChild(0).gameObject, tool.ALL_POIS[2].CurrentPOI);
    }

    [Fact]
    public void FixBugPositionsClampsWorldY()
    {
        Transform t = Go("fix").transform;
        t.gameObject.AddComponent<RenroRix_FixBugPositions>().MaxY = 10;
        t.position = new Vector3(1, -5, 2);
        Run(1);
        // With MaxY 10, a world y of -5 becomes 0 and 20 becomes 10, while x and z stay.
        Assert.True(t.position == new Vector3(1, 0, 2));
        t.position = new Vector3(1, 20, 2);
        Run(1);
        Assert.True(t.position == new Vector3(1, 10, 2));
    }

    [Fact]
    public void SwapReplacesAtGroundLevel()
    {
        Transform forest = Placed(2, 1), planted = Go("planted").transform;
        Go("Rock", forest.GetChild(0));
        forest.GetChild(1).GetChild(0).rotation = Quaternion.Euler(0, 30, 0);
        RenroRix_Editor_SwapObjects tool = Swapper(forest);
        tool._swap = tool.replace = tool.destroy = true;
        tool.GoToSearch = Go("Tree");
        tool.GoToReplace.Add(Go("Pine"));
        tool.NewParent = planted;
        tool.GroundLevel = 2;
        Run(1);
        // The replacement of the tree at x=10 must sit at y = GroundLevel 2, keep the tree's 30°
        // turn, and be planted's third child.
        Assert.True(planted.GetChild(2).position == new Vector3(10, 2, 0) && planted.GetChild(2).rotation == Quaternion.Euler(0, 30, 0));
        // Replacements keep the plain name Pine, the Rock is left alone, and Group1 loses its
        // tree.
        Assert.Equal("Pine Rock 0", string.Join(" ", planted.GetChild(0).name, forest.GetChild(0).GetChild(0).name, forest.GetChild(1).childCount));
    }

    [Fact]
    public void SwapRemovesDuplicates()
    {
        Transform forest = Placed(2, 1), twin = forest.GetChild(1).GetChild(0);
        twin.position = new Vector3(1, 0, 0.001f);
        Swapper(forest)._removeDuplicity = true;
        Run(1);
        // The twin is 0.001 away from the Group0 tree at x=1; it must go while Group0 keeps both
        // its trees.
        Assert.True(twin == null && forest.GetChild(0).childCount == 2);
    }

    [Fact]
    public void SwapSnapsToTerrain()
    {
        Transform forest = Placed(2, 1);
        Terrain terrain = Go("terrain").AddComponent<Terrain>();
        terrain.transform.position = new Vector3(0, 1, 0);
        terrain.size = new Vector3(2, 4, 2);
        terrain.heights = new float[,] { { 0, 0.5f, 1 }, { 0, 0.5f, 1 } };
        Swapper(forest)._snapToTerrain = true;
        Run(1);
        // Terrain.SampleHeight rounds to columns 0, 1 and 2 (x=10 clamps), giving 0, 2 and 4; the
        // expected y values add the terrain's own y of 1.
        Assert.Equal("1 3 5", string.Join(" ", forest.GetChild(0).GetChild(0).position.y, forest.GetChild(0).GetChild(1).position.y, forest.GetChild(1).GetChild(0).position.y));
    }

    [Fact]
    public void SwapRemovesObjectsOnRoads()
    {
        Transform forest = Placed(2), onRoad = forest.GetChild(0).GetChild(0);
        Go("Road 7").AddComponent<BoxCollider>();
        Go("Fence").AddComponent<BoxCollider>().center = new Vector3(1, 0, 0);
        Swapper(forest)._removeObjectFromRoads = true;
        Run(1);
        // Road 7's unit box around the origin covers the tree at x=0, and Fence's box covers the
        // one at x=1; only the first tree must go, so the collider's name decides.
        Assert.True(onRoad == null && forest.GetChild(0).childCount == 1);
    }
}
