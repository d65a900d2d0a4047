using System;
using UnityEngine;

// The host's part: a small scene built in code, run frame by frame.
GameObject door = new GameObject("Door");
RenroRix_MoveObject mover = door.AddComponent<RenroRix_MoveObject>();
mover.MoveGo = door.transform;
mover.AS = door.AddComponent<AudioSource>();
mover.Sounds.Add(new AudioClip("creak"));

mover.Move();
Console.WriteLine("Door plays " + mover.AS.clip.name);
for (int frame = 0; frame < 3; frame++)
{
    Engine.Frame(0.5f);
    Console.WriteLine($"t={Time.time}s door z={door.transform.localPosition.z} finished={mover._moveFinish}");
}
