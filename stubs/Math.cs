// Unity stand-in: vectors, rotations, matrices and random numbers.
using System;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
    internal N.Vector3 n => new N.Vector3(x, y, z);

    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.n + b.n);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.n - b.n);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.n * d);
    public static bool operator ==(Vector3 a, Vector3 b) => SqrMagnitude(a - b) < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    public static float SqrMagnitude(Vector3 vector) => vector.n.LengthSquared();

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        N.Vector3 toTarget = target.n - current.n;
        float distance = toTarget.Length();
        // With zero distance and a negative step this divides by zero; Unity returns target
        // whenever current already equals it.
        return distance <= maxDistanceDelta ? target : new Vector3(current.n + toTarget / distance * maxDistanceDelta);
    }
}

public struct Quaternion
{
    internal N.Quaternion q;

    public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };

    public static Quaternion Euler(float x, float y, float z) =>
        new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180) };

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
    public static bool operator ==(Quaternion a, Quaternion b) => N.Quaternion.Dot(a.q, b.q) > 0.999999f;
    public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
}

public struct Matrix4x4
{
    internal N.Matrix4x4 m;

    public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => new Matrix4x4 { m = b.m * a.m };
    public Vector3 MultiplyPoint3x4(Vector3 point) => new Vector3(N.Vector3.Transform(point.n, m));
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
}

public static class Random
{
    public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);
}
