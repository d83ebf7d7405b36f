using UnityEngine;

// Swizzles of a Vector3: xz() keeps x and z and zeroes y, xv() keeps only x, and so on.
public static class VectorExtensions
{
    public static Vector3 xv(this Vector3 v) { return new Vector3(v.x, 0f, 0f); }
    public static Vector3 yv(this Vector3 v) { return new Vector3(0f, v.y, 0f); }
    public static Vector3 zv(this Vector3 v) { return new Vector3(0f, 0f, v.z); }
    public static Vector3 xy(this Vector3 v) { return new Vector3(v.x, v.y, 0f); }
    public static Vector3 xz(this Vector3 v) { return new Vector3(v.x, 0f, v.z); }
    public static Vector3 yz(this Vector3 v) { return new Vector3(0f, v.y, v.z); }
    public static Vector2 xz2D(this Vector3 v) { return new Vector2(v.x, v.z); }
    public static float DistSqrdXZ(this Vector3 a, Vector3 b) { return Mathff.DistSqrdXZ(a, b); }
}
