// Stand-in for the Unity engine's maths (UnityEngine): vectors and quaternions over System.Numerics,
// Mathf and Random as the engine defines them.
using System;
using N = System.Numerics;

namespace UnityEngine {

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    internal N.Vector3 N { get { return new N.Vector3(x, y, z); } }
    internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
    /// <summary>
    /// Components print with up to two decimals and no trailing zeros, as (6, 2, 0), unlike Unity,
    /// whose Vector3.ToString prints a fixed number of decimals.
    /// </summary>
    public override string ToString() { return $"({x:0.##}, {y:0.##}, {z:0.##})"; }
}

public struct Quaternion {
    N.Quaternion q;
    Quaternion(N.Quaternion q) { this.q = q; }
    public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }
    const float Rad = MathF.PI / 180;

    /// <summary>Turns z degrees about Z, then x about X, then y about Y, as Unity does.</summary>
    public static Quaternion Euler(Vector3 e) { return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * Rad, e.x * Rad, e.z * Rad)); }
    public static Quaternion AngleAxis(float angle, Vector3 axis) { return new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.N), angle * Rad)); }
    public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(N.Quaternion.Concatenate(b.q, a.q)); }
    public static Vector3 operator *(Quaternion a, Vector3 v) { return Vector3.From(N.Vector3.Transform(v.N, a.q)); }
}

public static class Mathf {
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
    public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
    public static float Floor(float f) { return MathF.Floor(f); }
    public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
}

public static class Random {
    static System.Random source = new System.Random();
    /// <summary>The upper bound is excluded.</summary>
    public static int Range(int min, int max) { return source.Next(min, max); }
}
}
