// Stand-in for Unity's Transform: not Unity itself.
using System.Collections;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    Transform parentTransform;
    List<Transform> children = new List<Transform>();

    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);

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

    public Matrix4x4 localToWorldMatrix
    {
        get
        {
            Matrix4x4 local = new Matrix4x4 { m = N.Matrix4x4.CreateScale(localScale.n) * N.Matrix4x4.CreateFromQuaternion(localRotation.q) * N.Matrix4x4.CreateTranslation(localPosition.n) };
            return parent == null ? local : parent.localToWorldMatrix * local;
        }
    }

    public Matrix4x4 worldToLocalMatrix
    {
        get
        {
            N.Matrix4x4.Invert(localToWorldMatrix.m, out N.Matrix4x4 inverse);
            return new Matrix4x4 { m = inverse };
        }
    }
}
