using System.IO;
using UnityEngine;

/// <summary>
/// Small helpers: image loading, component search, mesh and circle setup, easing, rich text.
/// </summary>
public static class Util
{
    /// <summary>
    /// Reads a PNG file into a texture; null when the file is missing.
    /// </summary>
    public static Texture2D LoadPNG(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(File.ReadAllBytes(path));
        return tex;
    }

    /// <summary>
    /// The components of the object and of every object below it, inactive ones included.
    /// </summary>
    public static T[] ComponentsInNodeAndAllDescendants<T>(GameObject go)
    {
        return go.transform.GetComponentsInChildren<T>(true);
    }

    /// <summary>
    /// GetComponent that reports a missing component instead of passing on a silent null.
    /// </summary>
    public static T GetComponentSafe<T>(GameObject go)
    {
        T c = go.GetComponent<T>();
        if (c == null)
        {
            Debug.LogError(go.name + " has no " + typeof(T).Name);
        }
        return c;
    }

    public static T GetComponentInChildrenSafe<T>(GameObject go)
    {
        T c = go.GetComponentInChildren<T>();
        if (c == null)
        {
            Debug.LogError(go.name + " has no " + typeof(T).Name + " below it");
        }
        return c;
    }

    /// <summary>
    /// Gives target the mesh of the prefab piece.
    /// </summary>
    public static void SetMesh(Transform target, Transform prefab)
    {
        target.GetComponentInChildren<MeshFilter>().mesh = prefab.GetComponent<MeshFilter>().sharedMesh;
    }

    /// <summary>
    /// Lays the line out as a closed circle of the given number of segments on the XZ plane.
    /// </summary>
    public static void SetCircle(LineRenderer line, Vector3 center, float radius, int segments)
    {
        line.positionCount = segments + 1;
        for (int i = 0; i <= segments; i++)
        {
            float a = i * 2f * Mathf.PI / segments;
            line.SetPosition(i, center + new Vector3(Mathf.Cos(a) * radius, 0f, Mathf.Sin(a) * radius));
        }
    }

    /// <summary>
    /// Bounce easing at time t of duration d, from start by change.
    /// </summary>
    public static float EaseOutBounce(float t, float start, float change, float d)
    {
        t /= d;
        if (t < 1f / 2.75f)
        {
            return change * (7.5625f * t * t) + start;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return change * (7.5625f * t * t + 0.75f) + start;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return change * (7.5625f * t * t + 0.9375f) + start;
        }
        t -= 2.625f / 2.75f;
        return change * (7.5625f * t * t + 0.984375f) + start;
    }

    /// <summary>
    /// Wraps the text in a rich-text colour tag.
    /// </summary>
    public static string ColorTextWrap(this string text, Color c)
    {
        return string.Format("<color=#{0:X2}{1:X2}{2:X2}{3:X2}>{4}</color>",
            (int)(Mathf.Clamp01(c.r) * 255f), (int)(Mathf.Clamp01(c.g) * 255f), (int)(Mathf.Clamp01(c.b) * 255f), (int)(Mathf.Clamp01(c.a) * 255f), text);
    }
}
