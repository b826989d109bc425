// Stand-in for the Unity engine: the value types and maths helpers (Vector2, Vector3, Color, Mathf, Random).
using System;
using System.Globalization;

namespace UnityEngine;

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 zero { get { return new Vector2(0f, 0f); } }
    public static bool operator ==(Vector2 a, Vector2 b) { return Vector3.Near(a.x - b.x, a.y - b.y, 0f); }
    public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
    public override bool Equals(object other) { return other is Vector2 && this == (Vector2)other; }
    public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
    public override string ToString() { return "(" + Vector3.F(x) + ", " + Vector3.F(y) + ")"; }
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

    public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
    public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
    public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
    public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
    public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }

    // equal when closer than a hundred-thousandth, so values reached by lerping compare equal
    public static bool operator ==(Vector3 a, Vector3 b) { return Near(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }

    public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
    public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
    public override string ToString() { return "(" + F(x) + ", " + F(y) + ", " + F(z) + ")"; }
    internal static string F(float v) { return v.ToString("F1", CultureInfo.InvariantCulture); }
    internal static bool Near(float dx, float dy, float dz) { return dx * dx + dy * dy + dz * dz < 1e-10f; }
}

public struct Color
{
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
    public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

    /// <summary>
    /// Components are compared exactly here, unlike Unity, whose Color == treats colours closer
    /// than a tiny squared distance as equal, so colours reached by lerping may compare unequal.
    /// </summary>
    public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
    public static bool operator !=(Color x, Color y) { return !(x == y); }
    public override bool Equals(object other) { return other is Color && this == (Color)other; }
    public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
}

public static class Mathf
{
    public static float Abs(float f) { return Math.Abs(f); }
    public static int Min(int a, int b) { return a < b ? a : b; }
    public static int Max(int a, int b) { return a > b ? a : b; }
    public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
    public static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
    public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
}

public static class Random
{
    private static readonly System.Random rng = new System.Random();

    // maxExclusive, like Unity's int overload
    public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
    /// <summary>
    /// Never returns max here, since NextDouble stays below 1, unlike Unity, whose float overload
    /// can return max.
    /// </summary>
    public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
}
