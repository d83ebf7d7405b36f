using UnityEngine;

/// <summary>
/// Fast math helpers: int and float forms, distances on the ground plane (XZ), matrix setters
/// that write in place.
/// </summary>
public static class Mathff
{
    public static int Abs(int v) { return v < 0 ? -v : v; }
    public static float Abs(float v) { return v < 0f ? -v : v; }
    public static int Min(int a, int b) { return a < b ? a : b; }
    public static float Min(float a, float b) { return a < b ? a : b; }
    public static int Max(int a, int b) { return a > b ? a : b; }
    public static float Max(float a, float b) { return a > b ? a : b; }
    public static int Clamp(int v, int min, int max) { return v < min ? min : (v > max ? max : v); }
    public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
    public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
    public static float Sqr(float v) { return v * v; }

    /// <summary>
    /// t is clamped to 0..1.
    /// </summary>
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

    public static float DistSqrd(Vector3 a, Vector3 b) { return Sqr(a.x - b.x) + Sqr(a.y - b.y) + Sqr(a.z - b.z); }
    public static float Dist(Vector3 a, Vector3 b) { return Mathf.Sqrt(DistSqrd(a, b)); }
    public static float DistSqrdXZ(Vector3 a, Vector3 b) { return Sqr(a.x - b.x) + Sqr(a.z - b.z); }
    public static float DistXZ(Vector3 a, Vector3 b) { return Mathf.Sqrt(DistSqrdXZ(a, b)); }
    public static float MagnitudeSqrdXZ(Vector3 v) { return v.x * v.x + v.z * v.z; }
    public static float MagnitudeXZ(Vector3 v) { return Mathf.Sqrt(MagnitudeSqrdXZ(v)); }

    public static bool IsNaN(Vector3 v) { return float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z); }

    public static bool BoxContains(Vector3 min, Vector3 max, Vector3 p)
    {
        return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
    }

    public static Vector3 ClosestPointOnBoxXZ(Vector3 min, Vector3 max, Vector3 p)
    {
        return new Vector3(Clamp(p.x, min.x, max.x), p.y, Clamp(p.z, min.z, max.z));
    }

    /// <summary>
    /// Even-odd crossing test of p against the polygon's edges.
    /// </summary>
    public static bool PointInPolygon(Vector2[] poly, Vector2 p)
    {
        bool inside = false;
        for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
        {
            if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
                p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
            {
                inside = !inside;
            }
        }
        return inside;
    }

    /// <summary>
    /// The unit vector along whichever of X or Z dominates v.
    /// </summary>
    public static Vector3 GetPrimaryAxis(Vector3 v)
    {
        if (Abs(v.x) >= Abs(v.z))
        {
            return new Vector3(v.x < 0f ? -1f : 1f, 0f, 0f);
        }
        return new Vector3(0f, 0f, v.z < 0f ? -1f : 1f);
    }

    public static Vector3 MoveTowards(Vector3 from, Vector3 to, float maxDist)
    {
        Vector3 d = to - from;
        float len = Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        if (len <= maxDist || len == 0f)
        {
            return to;
        }
        return from + d * (maxDist / len);
    }

    /// <summary>
    /// Moves from toward to by at most maxDist; gives the distance moved and the new point, and
    /// returns true when to was reached.
    /// </summary>
    public static bool MoveTowards(Vector3 from, Vector3 to, float maxDist, out float moved, out Vector3 newPos)
    {
        Vector3 d = to - from;
        float len = Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        if (len <= maxDist)
        {
            moved = len;
            newPos = to;
            return true;
        }
        moved = maxDist;
        newPos = from + d * (maxDist / len);
        return false;
    }

    /// <summary>
    /// The angle (radians) and axis that turn from toward to.
    /// </summary>
    public static void ToAngleAxis(Vector3 from, Vector3 to, out float angle, out Vector3 axis)
    {
        from.Normalize();
        to.Normalize();
        angle = (float)System.Math.Acos(Clamp(Vector3.Dot(from, to), -1f, 1f));
        axis = Vector3.Cross(from, to);
        float len = axis.magnitude;
        axis = len > 1e-6f ? axis / len : Vector3.up;
    }

    public static bool RaySphereIntersect(Ray ray, Vector3 center, float radius)
    {
        Vector3 oc = ray.GetPoint(0f) - center;
        float b = Vector3.Dot(oc, ray.direction);
        float c = Vector3.Dot(oc, oc) - radius * radius;
        return c <= 0f || (b <= 0f && b * b - c >= 0f);
    }

    public static Quaternion Normalized(Quaternion q)
    {
        float len = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
        return new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len);
    }

    /// <summary>
    /// Sets q to a turn of radians about the Y axis.
    /// </summary>
    public static void SetRotationY(ref Quaternion q, float radians)
    {
        q = new Quaternion(0f, Mathf.Sin(radians * 0.5f), 0f, Mathf.Cos(radians * 0.5f));
    }

    public static void SetTRS(ref Matrix4x4 m, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        m = Matrix4x4.TRS(pos, rot, scale);
    }

    public static void SetTR(ref Matrix4x4 m, Vector3 pos, Quaternion rot)
    {
        m = Matrix4x4.TRS(pos, rot, Vector3.one);
    }

    public static void SetTS(ref Matrix4x4 m, Vector3 pos, Vector3 scale)
    {
        m = Matrix4x4.TRS(pos, Quaternion.identity, scale);
    }

    /// <summary>
    /// The point's place in the canvas rect, for a UI element's anchoredPosition.
    /// </summary>
    public static Vector2 WorldPosToScreen(Vector3 pos, RectTransform canvas)
    {
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas, Camera.main.WorldToScreenPoint(pos), null, out local);
        return local;
    }
}
