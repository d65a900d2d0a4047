// Unity stand-in: the frame loop, time, coroutines and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Object> pending = new List<Object>();
    static List<Routine> routines = new List<Routine>();
    static int frame;

    class Routine { public MonoBehaviour owner; public IEnumerator body; public float at; public int frame; public bool done; }

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime * Time.timeScale;
        Time.time += Time.deltaTime;
        frame++;
        // Only Start and Update run each frame; Unity also sends FixedUpdate and LateUpdate.
        foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b != null && b.enabled && b.gameObject.activeInHierarchy))
        {
            if (!b.started)
                b.Call("Start");
            b.started = true;
            b.Call("Update");
        }
        foreach (Routine r in routines.ToArray())
            if (!r.done && r.frame < frame && Time.time >= r.at)
                Step(r);
        for (; pending.Count > 0; pending.RemoveAt(0))
            Object.DestroyImmediate(pending[0]);
    }

    public static void Clear()
    {
        objects.Clear();
        pending.Clear();
        routines.Clear();
        Time.time = Time.deltaTime = 0;
        Time.timeScale = 1;
    }

    internal static T[] Active<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();

    internal static void Run(MonoBehaviour owner, IEnumerator body)
    {
        Routine r = new Routine { owner = owner, body = body };
        routines.Add(r);
        Step(r);
    }

    internal static void Stop(MonoBehaviour owner)
    {
        foreach (Routine r in routines.Where(x => ReferenceEquals(x.owner, owner)))
            r.done = true;
        routines.RemoveAll(x => x.done);
    }

    static void Step(Routine r)
    {
        if (!r.body.MoveNext() || r.done)
        {
            r.done = true;
            routines.Remove(r);
            return;
        }
        r.frame = frame;
        // A yielded IEnumerator or other object only waits one frame here; Unity runs a yielded
        // IEnumerator as a nested coroutine first.
        r.at = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
    }
}

public static class Time
{
    public static float deltaTime, time, timeScale = 1;
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public class ExecuteInEditMode : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
    public Type type;
    public RequireComponent(Type type) => this.type = type;
}
