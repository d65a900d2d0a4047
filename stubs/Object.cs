// Unity stand-in: objects, GameObjects, components and Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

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
        // Destroying a Transform here unparents it and marks it destroyed; Unity refuses to
        // destroy a GameObject's Transform and logs an error.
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

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
    {
        GameObject g = new GameObject(original.name + "(Clone)") { activeSelf = false };
        foreach (Component c in original.comps.Skip(1))
        {
            Component copy = (Component)c.MemberwiseClone();
            copy.gameObject = g;
            if (copy is MonoBehaviour b)
                b.awake = b.started = false;
            g.comps.Add(copy);
        }
        foreach (Transform child in original.transform)
            Instantiate(child.gameObject, child.localPosition, child.localRotation, g.transform).name = child.name;
        g.transform.localPosition = position;
        g.transform.localRotation = rotation;
        g.transform.parent = parent;
        g.activeSelf = original.activeSelf;
        if (g.activeInHierarchy)
            g.Activate(true);
        return g;
    }

    public static Mesh Instantiate(Mesh original) =>
        new Mesh { name = original.name + "(Clone)", vertices = (Vector3[])original.vertices.Clone(), subMeshes = new List<int[]>(original.subMeshes) };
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
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    public T[] GetComponentsInChildren<T>() where T : Component => !gameObject.activeSelf ? new T[0] :
        gameObject.comps.OfType<T>().Concat(transform.Cast<Transform>().SelectMany(t => t.GetComponentsInChildren<T>())).ToArray();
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

    /// <summary>
    /// This starts the routine even on an inactive object and returns nothing; Unity logs an error
    /// for an inactive GameObject and otherwise returns a Coroutine.
    /// </summary>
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

public class Transform : Component, IEnumerable
{
    Transform parentTransform;
    List<Transform> children = new List<Transform>();

    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    public Transform parent
    {
        get => parentTransform;
        set
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            position = p;
            rotation = r;
        }
    }

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public IEnumerator GetEnumerator()
    {
        for (int i = 0; i < childCount; i++)
            yield return GetChild(i);
    }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.localToWorldMatrix.MultiplyPoint3x4(localPosition);
        set => localPosition = parent == null ? value : parent.worldToLocalMatrix.MultiplyPoint3x4(value);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : new Quaternion { q = N.Quaternion.Inverse(parent.rotation.q) } * value;
    }

    /// <summary>
    /// Transforms here have no scale, so world matrices carry only rotation and translation;
    /// Unity's also apply localScale.
    /// </summary>
    public Matrix4x4 localToWorldMatrix => new Matrix4x4 { m = N.Matrix4x4.CreateFromQuaternion(localRotation.q)
        * N.Matrix4x4.CreateTranslation(localPosition.n) * (parent == null ? N.Matrix4x4.Identity : parent.localToWorldMatrix.m) };

    public Matrix4x4 worldToLocalMatrix
    {
        get
        {
            N.Matrix4x4.Invert(localToWorldMatrix.m, out N.Matrix4x4 inverse);
            return new Matrix4x4 { m = inverse };
        }
    }
}
