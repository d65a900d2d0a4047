// Stand-in for Unity's objects, GameObjects and components: not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    string objectName;

    public virtual string name { get => objectName; set => objectName = value; }

    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static void Destroy(Object obj) => Engine.pending.Add(obj);

    public static void DestroyImmediate(Object obj)
    {
        if (obj == null)
            return;
        if (obj is GameObject g)
        {
            for (int i = g.transform.childCount - 1; i >= 0; i--)
                DestroyImmediate(g.transform.GetChild(i).gameObject);
            foreach (Component c in g.comps.ToArray())
                DestroyImmediate(c);
            Engine.objects.Remove(g);
        }
        if (obj is Transform t)
            t.parent = null;
        if (obj is MonoBehaviour b)
        {
            if (b.enabled && b.awake && b.gameObject.activeInHierarchy)
                b.Call("OnDisable");
            if (b.awake)
                b.Call("OnDestroy");
            Engine.Stop(b);
        }
        (obj as Component)?.gameObject.comps.Remove((Component)obj);
        obj.destroyed = true;
    }
}

public class GameObject : Object
{
    internal List<Component> comps = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = (Transform)Add(typeof(Transform));
        Engine.objects.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf { get; internal set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        bool was = activeInHierarchy;
        activeSelf = value;
        if (was != activeInHierarchy)
            Activate(!was);
    }

    internal void Activate(bool on)
    {
        foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().ToArray())
            b.Activate(on);
        foreach (Transform t in transform)
            if (t.gameObject.activeSelf)
                t.gameObject.Activate(on);
    }

    public T GetComponent<T>() where T : Component => comps.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

    Component Add(Type type)
    {
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (!comps.Any(r.type.IsInstanceOfType))
                Add(r.type);
        Component c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        comps.Add(c);
        if (c is MonoBehaviour b && activeInHierarchy)
            b.Activate(true);
        return c;
    }

    public T[] GetComponentsInChildren<T>() where T : Component =>
        activeSelf ? comps.OfType<T>().Concat(transform.Cast<Transform>().SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray() : new T[0];
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
}

public class Behaviour : Component
{
    bool on = true;

    public bool enabled
    {
        get => on;
        set
        {
            bool was = on;
            on = value;
            if (was != value && this is MonoBehaviour b && b.awake && gameObject.activeInHierarchy)
                b.Call(value ? "OnEnable" : "OnDisable");
        }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool awake, started;

    public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    public void StopAllCoroutines() => Engine.Stop(this);

    internal void Call(string method) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

    internal void Activate(bool on)
    {
        if (on && !awake && gameObject.activeInHierarchy)
        {
            awake = true;
            Call("Awake");
        }
        if (!on)
            Engine.Stop(this);
        if (enabled && awake && on == gameObject.activeInHierarchy)
            Call(on ? "OnEnable" : "OnDisable");
    }
}
