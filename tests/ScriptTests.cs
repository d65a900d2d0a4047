using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
    public ScriptTests() => Engine.Clear();

    static GameObject Go(string name, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        return g;
    }

    static T Inactive<T>(out GameObject g) where T : Component
    {
        g = Go(typeof(T).Name);
        g.SetActive(false);
        return g.AddComponent<T>();
    }

    static void Run(int frames, float deltaTime)
    {
        for (int i = 0; i < frames; i++)
            Engine.Frame(deltaTime);
    }

    static Mesh Triangles(int vertexCount, params int[][] subMeshes)
    {
        Mesh mesh = new Mesh { vertices = new Vector3[vertexCount] };
        for (int i = 0; i < vertexCount; i++)
            mesh.vertices[i] = new Vector3(i, 0, 0);
        for (int s = 0; s < subMeshes.Length; s++)
            mesh.SetTriangles(subMeshes[s], s);
        return mesh;
    }

    static Transform Placed(string root, params int[] groupSizes)
    {
        Transform r = Go(root).transform;
        for (int g = 0; g < groupSizes.Length; g++)
        {
            Transform group = Go("Group" + g, r).transform;
            for (int i = 0; i < groupSizes[g]; i++)
                Go("Tree", group).transform.position = new Vector3(g * 10 + i, 0, 0);
        }
        return r;
    }

    static RenroRix_Editor_SwapObjects Swapper(params Transform[] roots)
    {
        RenroRix_Editor_SwapObjects tool = Go("tool").AddComponent<RenroRix_Editor_SwapObjects>();
        tool.SearchRoot = new List<Transform>(roots);
        tool.run = true;
        return tool;
    }

    [Fact]
    public void AudioFadeRisesToTheAwakeVolumeThenRemovesItself()
    {
        RenroRix_AudioFade fade = Inactive<RenroRix_AudioFade>(out GameObject g);
        fade.AS = g.AddComponent<AudioSource>();
        fade.AS.volume = 0.5f;
        fade.fadeSpeed = 0.25f;
        g.SetActive(true);
        Run(1, 0.5f);
        Assert.Equal(0.125f, fade.AS.volume);
        Run(3, 0.5f);
        Assert.Equal(0.5f, fade.AS.volume);
        Assert.NotNull(g.GetComponent<RenroRix_AudioFade>());
        Run(1, 0.5f);
        Assert.Equal(0.5f, fade.AS.volume);
        Assert.Null(g.GetComponent<RenroRix_AudioFade>());
    }

    [Fact]
    public void DeactivateObjectHidesOrDestroysWhatItIsToldAtAwake()
    {
        GameObject hidden = Go("hidden");
        hidden.AddComponent<RenroRix_DeactivateObject>();
        Inactive<RenroRix_DeactivateObject>(out GameObject unseen)._what = RenroRix_DeactivateObject._whatEnum.Renderer;
        MeshRenderer renderer = unseen.AddComponent<MeshRenderer>();
        unseen.SetActive(true);
        Inactive<RenroRix_DeactivateObject>(out GameObject gone)._destroy = true;
        gone.SetActive(true);
        Run(1, 0.1f);
        Assert.False(hidden.activeSelf);
        Assert.True(unseen.activeSelf && !renderer.enabled);
        Assert.True(gone == null);
    }

    [Fact]
    public void DestroyMeDestroysItsObjectAfterTimeToDestroy()
    {
        Inactive<RenroRix_DestroyMe>(out GameObject g).TimeToDestroy = 1f;
        g.SetActive(true);
        Run(2, 0.5f);
        Assert.False(g == null);
        Run(1, 0.5f);
        Assert.True(g == null);
    }

    [Fact]
    public void FixRotateResetsWorldRotationAtStartAndEachFrameOnlyWithInUpdate()
    {
        GameObject parent = Go("parent");
        Transform once = Go("once", parent.transform).transform;
        once.gameObject.AddComponent<RenroRix_FixRotate>();
        Transform always = Go("always", parent.transform).transform;
        always.gameObject.AddComponent<RenroRix_FixRotate>().inUpdate = true;
        parent.transform.rotation = Quaternion.Euler(0, 90, 0);
        Run(1, 0.1f);
        Assert.True(once.rotation == Quaternion.identity && always.rotation == Quaternion.identity);
        once.localRotation = always.localRotation = Quaternion.Euler(0, 0, 45);
        Run(1, 0.1f);
        Assert.False(once.rotation == Quaternion.identity);
        Assert.True(always.rotation == Quaternion.identity);
    }

    [Fact]
    public void FlickObjectHidesAndShowsEachSecondUntilDisabled()
    {
        RenroRix_FlickObject flick = Inactive<RenroRix_FlickObject>(out GameObject g);
        GameObject lamp = flick._gameObject = Go("lamp");
        MeshRenderer bulb = flick._meshRenderer = Go("bulb").AddComponent<MeshRenderer>();
        g.SetActive(true);
        Run(1, 0.5f);
        Assert.False(lamp.activeSelf || bulb.enabled);
        Run(1, 0.5f);
        Assert.True(lamp.activeSelf && bulb.enabled);
        Run(1, 1f);
        Assert.False(lamp.activeSelf || bulb.enabled);
        flick.enabled = false;
        Run(2, 1f);
        Assert.False(lamp.activeSelf);
    }

    [Fact]
    public void FreezeTransformHoldsOnlyTheChosenLocalValues()
    {
        RenroRix_FreezeTransform freeze = Go("frozen").AddComponent<RenroRix_FreezeTransform>();
        freeze.Position = true;
        freeze.transform.localPosition = new Vector3(5, 5, 5);
        freeze.transform.localRotation = Quaternion.Euler(0, 45, 0);
        Run(1, 0.1f);
        Assert.True(freeze.transform.localPosition == new Vector3(0, 0, 0));
        Assert.False(freeze.transform.localRotation == Quaternion.identity);
        freeze.Rotation = true;
        Run(1, 0.1f);
        Assert.True(freeze.transform.localRotation == Quaternion.identity);
    }

    [Fact]
    public void MeshCombineMergesChildMeshesAndSubMeshesIntoItsLocalSpace()
    {
        GameObject house = Go("house");
        GameObject wall = Go("wall", house.transform);
        wall.transform.localPosition = new Vector3(0, 1, 0);
        wall.AddComponent<MeshFilter>().sharedMesh = Triangles(4, new[] { 0, 1, 2 }, new[] { 1, 2, 3 });
        GameObject roof = Go("roof", house.transform);
        roof.transform.localPosition = new Vector3(0, 2, 0);
        roof.AddComponent<MeshFilter>().sharedMesh = Triangles(3, new[] { 0, 1, 2 });
        house.transform.position = new Vector3(0, 0, 5);
        house.transform.rotation = Quaternion.Euler(0, 90, 0);
        house.AddComponent<RenroRix_MeshCombine>();
        Run(1, 0.1f);
        Assert.Null(house.GetComponent<MeshFilter>().mesh);
        Run(1, 0.1f);
        Mesh combined = house.GetComponent<MeshFilter>().mesh;
        Assert.Equal(new[] { 0, 1, 2, 5, 6, 7, 8, 9, 10 }, combined.triangles);
        Assert.True(combined.vertices[3] == new Vector3(3, 1, 0) && combined.vertices[10] == new Vector3(2, 2, 0));
        Assert.Same(combined, house.GetComponent<MeshCollider>().sharedMesh);
        Assert.True(wall == null && roof == null && house.GetComponent<RenroRix_MeshCombine>() == null);
    }

    [Fact]
    public void MoveObjectPlaysASoundAndSlidesToMoveToZ()
    {
        RenroRix_MoveObject mover = Go("door").AddComponent<RenroRix_MoveObject>();
        mover.MoveGo = mover.transform;
        mover.Speed = 2;
        mover.AS = mover.gameObject.AddComponent<AudioSource>();
        mover.Sounds = new List<AudioClip> { new AudioClip("creak") };
        mover.Move();
        Assert.True(mover.AS.isPlaying && mover.AS.clip == mover.Sounds[0]);
        Run(1, 0.25f);
        Assert.False(mover._moveFinish);
        Run(1, 0.25f);
        Assert.True(mover._moveFinish && mover.transform.localPosition == new Vector3(0, 0, 1));
    }

    [Fact]
    public void ProBuilderMultiActionRenameNumbersTheDirectChildrenOnRun()
    {
        Transform root = Placed("walls", 1, 1, 1);
        RenroRix_Editor_ProBuilderMultiAction tool = Go("tool").AddComponent<RenroRix_Editor_ProBuilderMultiAction>();
        tool.SearchRoot = root;
        tool._rename = true;
        tool._renameString = "Wall";
        Run(1, 0.1f);
        Assert.Equal("Group0", root.GetChild(0).name);
        tool.RUN = true;
        Run(1, 0.1f);
        Assert.Equal("1-Wall 2-Wall 3-Wall Tree", string.Join(" ", root.GetChild(0).name, root.GetChild(1).name, root.GetChild(2).name, root.GetChild(0).GetChild(0).name));
    }

    [Fact]
    public void SwapObjectsRenameCountWritesAndRewritesCounts()
    {
        Transform forest = Placed("Forest", 3, 12);
        RenroRix_Editor_SwapObjects tool = Swapper(forest);
        tool._renameCount = true;
        Run(1, 0.1f);
        Assert.Equal("Forest - 15 Group0 - 03 Group1 - 12", string.Join(" ", forest.name, forest.GetChild(0).name, forest.GetChild(1).name));
        Go("Tree", forest.GetChild(0));
        tool.run = true;
        Run(1, 0.1f);
        Assert.Equal("Forest - 16 Group0 - 04", forest.name + " " + forest.GetChild(0).name);
    }

    [Fact]
    public void SwapObjectsGetAllPOISListsGrandchildrenWithTheirGroupNumber()
    {
        Transform first = Placed("First", 2, 1), second = Placed("Second", 1);
        RenroRix_Editor_SwapObjects tool = Swapper(first, second);
        tool._getAllPOIS = true;
        Run(1, 0.1f);
        Assert.Equal(new[] { 1, 1, 2, 1 }, tool.ALL_POIS.ConvertAll(p => p.POI_ID));
        Assert.Same(first.GetChild(1).GetChild(0).gameObject, tool.ALL_POIS[2].CurrentPOI);
        Assert.Same(second.GetChild(0).GetChild(0).gameObject, tool.ALL_POIS[3].CurrentPOI);
    }
}
