using System;
using System.Collections.Generic;
using UnityEngine;

// The host's part: a small scene built in code, its frames run through the stand-in.
GameObject door = new GameObject("Door");
door.transform.localPosition = new Vector3(0.5f, 0.25f, 0);
RenroRix_MoveObject mover = door.AddComponent<RenroRix_MoveObject>();
mover.MoveGo = door.transform;
mover.Speed = 2;
mover.AS = door.AddComponent<AudioSource>();
mover.Sounds = new List<AudioClip> { new AudioClip("creak"), new AudioClip("slide") };

GameObject house = new GameObject("House");
house.AddComponent<RenroRix_MeshCombine>();
for (int i = 0; i < 2; i++)
{
    GameObject wall = new GameObject("Wall " + i);
    wall.transform.parent = house.transform;
    wall.transform.localPosition = new Vector3(2 * i, 0, 0);
    wall.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0) } };
    wall.GetComponent<MeshFilter>().sharedMesh.SetTriangles(new[] { 0, 1, 2 }, 0);
}

mover.Move();
Console.WriteLine("Door plays " + mover.AS.clip.name);
for (int frame = 0; frame < 4; frame++)
{
    Engine.Frame(0.25f);
    Vector3 p = door.transform.localPosition;
    Mesh combined = house.GetComponent<MeshFilter>().mesh;
    Console.WriteLine($"t={Time.time}s door at ({p.x}, {p.y}, {p.z}) finished: {mover._moveFinish}; house children: {house.transform.childCount}, "
        + $"vertices: {combined?.vertices.Length ?? 0}, collider: {house.GetComponent<MeshCollider>() != null}");
}
