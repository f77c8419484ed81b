// Stands in for the Unity engine: the vectors, rotations and math that the scripts use.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x;
    public float y;
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }

    // Length of the vector.
    public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }

    // The vector scaled to length one.
    public Vector3 normalized { get { return this * (1 / magnitude); } }

    public static Vector3 operator +(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3 operator -(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static Vector3 operator *(Vector3 a, float d)
    {
        return new Vector3(a.x * d, a.y * d, a.z * d);
    }
}

// A rotation as a unit quaternion; y is up, z forward and x right.
public struct Quaternion
{
    public float x;
    public float y;
    public float z;
    public float w;

    private Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    // Turns about z, then x, then y, by angles in degrees.
    public static Quaternion Euler(float x, float y, float z)
    {
        return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
    }

    // Undoes the rotation.
    internal static Quaternion Inverse(Quaternion rotation)
    {
        return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
    }

    // A turn of the given degrees about a unit axis.
    private static Quaternion Axis(float x, float y, float z, float degrees)
    {
        float half = degrees * MathF.PI / 360;
        float sin = MathF.Sin(half);
        return new Quaternion(x * sin, y * sin, z * sin, MathF.Cos(half));
    }

    // The rotation b, then a.
    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
        return new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    // Turns a vector: v + 2w (q x v) + 2 q x (q x v).
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        float cx = q.y * v.z - q.z * v.y;
        float cy = q.z * v.x - q.x * v.z;
        float cz = q.x * v.y - q.y * v.x;
        return new Vector3(
            v.x + 2 * (q.w * cx + q.y * cz - q.z * cy),
            v.y + 2 * (q.w * cy + q.z * cx - q.x * cz),
            v.z + 2 * (q.w * cz + q.x * cy - q.y * cx));
    }
}

public static class Mathf
{
    public static float Abs(float value)
    {
        return Math.Abs(value);
    }

    /// <summary>
    /// Math.Clamp throws when min exceeds max; Unity's Mathf.Clamp does not.
    /// </summary>
    public static float Clamp(float value, float min, float max)
    {
        return Math.Clamp(value, min, max);
    }
}
