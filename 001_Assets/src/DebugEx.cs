using UnityEngine;

public static class DebugEx
{
    /// <summary>
    /// Draws an arrow in the Unity editor from a start position to an end position.
    /// </summary>
    /// <param name="start">The starting position of the arrow.</param>
    /// <param name="end">The ending position of the arrow.</param>
    /// <param name="color">The color of the arrow.</param>
    /// <param name="duration">The duration in seconds for which the arrow should be visible in the editor. Default is -1, which draws it for a single frame.</param>
    /// <remarks>
    /// This method uses the Debug.DrawLine function to draw lines representing the arrow in the Unity editor. The arrow is made up of three lines - one from the start position to the end position, and two lines forming the arrowhead. The size of the arrowhead is determined by scaling towards the starting position by 10% .
    /// </remarks>
    /// <seealso cref="UnityEngine.Debug.DrawLine(Vector3, Vector3, Color, float)"/>
    public static void DrawArrow(Vector3 start, Vector3 end, Color color, float duration = -1)
    {
        // Drawing only runs in the editor; in builds the call returns at once.
        if (!UnityEngine.Application.isEditor)
        {
            return;
        }

        Debug.DrawLine(start, end, color, duration);

        // A zero-length arrow yields a zero direction, so only the shaft is drawn as a point.
        float lineLength = (end - start).magnitude;

        // Size of the arrowhead is scaling towards starting position by 10% 
        Vector3 arrowDir = (end - start).normalized; // Arrow Direction
        // Crossing with up makes the head lie in the horizontal plane; an arrow pointing straight
        // up or down gets a zero side vector and both head lines fall along the shaft.
        Vector3 arrowXDir = Vector3.Cross(arrowDir, Vector3.up).normalized; //Arrow X
        // The head scales with the shaft, e.g. a 5 unit arrow gets 0.5 unit barbs.
        float arrowLength = lineLength * 0.1f; //Size 10 %

        // Each barb goes back along the shaft and out to one side by the same amount, giving a 45
        // degree head.
        Debug.DrawLine(end, end - arrowDir * arrowLength + arrowXDir * arrowLength, color, duration);
        Debug.DrawLine(end, end - arrowDir * arrowLength - arrowXDir * arrowLength, color, duration);
    }

    /// <summary>
    /// Draws box edges in the Unity editor that stay visible for the longest possible duration, defined by the minimum and maximum points.
    /// </summary>
    /// <param name="min">The minimum point of the box.</param>
    /// <param name="max">The maximum point of the box.</param>
    /// <param name="color">The color of the box lines.</param>
    /// <remarks>
    /// This method uses the Debug.DrawLine function with a duration of float.MaxValue. It draws three edges from the minimum point, one along each axis, and three edges from the maximum point in the same way.
    /// </remarks>
    /// <seealso cref="UnityEngine.Debug.DrawLine(Vector3, Vector3, Color, float)"/>
    public static void DrawBoxInfinite(Vector3 min, Vector3 max, Color color)
    {
        if (!UnityEngine.Application.isEditor)
        {
            return;
        }

        // Only the three edges touching min and the three touching max are drawn, so six of the
        // twelve box edges appear.
        Debug.DrawLine(min, min.xz() + max.yv(), color, float.MaxValue);
        Debug.DrawLine(min, min.yz() + max.xv(), color, float.MaxValue);
        Debug.DrawLine(min, min.xy() + max.zv(), color, float.MaxValue);

        Debug.DrawLine(max, max.xz() + min.yv(), color, float.MaxValue);
        Debug.DrawLine(max, max.yz() + min.xv(), color, float.MaxValue);
        Debug.DrawLine(max, max.xy() + min.zv(), color, float.MaxValue);
    }

    /// <summary>
    /// Draws box edges in the Unity editor, defined by the minimum and maximum points.
    /// </summary>
    /// <param name="min">The minimum point of the box.</param>
    /// <param name="max">The maximum point of the box.</param>
    /// <param name="color">The color of the box lines.</param>
    /// <remarks>
    /// This method uses the Debug.DrawLine function for a single frame. It draws three edges from the minimum point, one along each axis, and three edges from the maximum point in the same way.
    /// </remarks>
    /// <seealso cref="UnityEngine.Debug.DrawLine(Vector3, Vector3, Color, float)"/>
    public static void DrawBox(Vector3 min, Vector3 max, Color color)
    {
        // Ignore in builds
        if (!UnityEngine.Application.isEditor)
        {
            return;
        }

        Debug.DrawLine(min, min.xz() + max.yv(), color);
        Debug.DrawLine(min, min.yz() + max.xv(), color);
        Debug.DrawLine(min, min.xy() + max.zv(), color);

        Debug.DrawLine(max, max.xz() + min.yv(), color);
        Debug.DrawLine(max, max.yz() + min.xv(), color);
        Debug.DrawLine(max, max.xy() + min.zv(), color);
    }

    /// <summary>
    /// Draws a red box in the Unity editor, defined by the minimum and maximum points.
    /// </summary>
    /// <param name="min">The minimum point of the box.</param>
    /// <param name="max">The maximum point of the box.</param>
    /// <remarks>
    /// This method calls the overloaded DrawBox method with the specified minimum and maximum points, and a red color. This method is a shortcut for drawing boxes in the Unity editor with the standard red color.
    /// </remarks>
    /// <example>
    /// The following example demonstrates how to use the DrawBox method to draw a box in the Unity editor:
    /// <code>
    /// Vector3 min = new Vector3(-1, -1, -1);
    /// Vector3 max = new Vector3(1, 1, 1);
    /// DrawBox(min, max);
    /// </code>
    /// </example>
    /// <seealso cref="UnityEngine.Color.red"/>
    public static void DrawBox(Vector3 min, Vector3 max)
    {
        DrawBox(min, max, Color.red);
    }

    #region Arcs
    /// <summary>
    /// Draws a circle in the XZ plane in the Unity editor with the specified location, radius, color, number of segments, and duration.
    /// </summary>
    /// <param name="Loc">The location of the center of the circle.</param>
    /// <param name="radius">The radius of the circle.</param>
    /// <param name="color">The color of the circle lines.</param>
    /// <param name="segments">The number of segments used to draw the circle lines. Default is 16.</param>
    /// <param name="duration">The duration of the circle drawing in seconds. Default is -1, which draws it for a single frame.</param>
    /// <remarks>
    /// This method draws a circle in the XZ plane of a 3D Unity scene with the specified location, radius, color, number of segments, and duration. It uses the DrawCircle method, rotating around the Y axis starting from the X axis.
    /// </remarks>
    /// <seealso cref="UnityEngine.Debug.DrawLine(Vector3, Vector3, Color, float)"/>
    public static void DrawCircleXZ(Vector3 Loc, float radius, Color color, float segments = 16, float duration = -1)
    {
        // Up is Y and the start is X, so the circle lies flat in XZ.
        DrawCircle(Loc, radius, color, new Vector3(0, 1, 0), new Vector3(1, 0, 0), segments, duration);
    }

    /// <summary>
    /// Draws a circle in the Unity editor with the specified location, radius, color, number of segments, and duration.
    /// </summary>
    /// <param name="Loc">The location of the center of the circle.</param>
    /// <param name="Radius">The radius of the circle.</param>
    /// <param name="color">The color of the circle lines.</param>
    /// <param name="up">The vector that is perpendicular to the plane of the circle.</param>
    /// <param name="fwd">The vector that is perpendicular to the up vector and serves as a reference direction for the start of the circle.</param>
    /// <param name="segments">The number of segments used to draw the circle lines. Default is 16.</param>
    /// <param name="duration">The duration of the circle drawing in seconds. Default is -1, which draws it for a single frame.</param>
    /// <remarks>
    /// This method draws a circle in a 3D Unity scene with the specified location, radius, color, number of segments, and duration. It uses the Debug.DrawLine method to draw the lines that make up the circle, using the provided up and forward vectors as the plane for the circle. This method allows for drawing circles with different orientations in 3D space.
    /// </remarks>
    /// <seealso cref="UnityEngine.Debug.DrawLine(Vector3, Vector3, Color, float)"/>
    public static void DrawCircle(Vector3 Loc, float Radius, Color color, Vector3 up, Vector3 fwd, float segments = 16, float duration = -1)
    {
        // Ignore in builds
        if (!UnityEngine.Application.isEditor)
        {
            return;
        }

        // Segments is a float so i / segments divides as floats; with 16 each step is 22.5
        // degrees. A fractional count leaves the last piece unclosed.
        for (int i = 0; i < segments; i++)
        {
            float startAngle = i / segments * 360.0f;
            float endAngle = (i + 1) / segments * 360.0f;

            // The start direction is turned about up, so fwd must be perpendicular to up for a
            // true circle of the given radius.
            Vector3 startDir = Quaternion.AngleAxis(startAngle, up) * fwd;
            Vector3 endDir = Quaternion.AngleAxis(endAngle, up) * fwd;

            Vector3 startPos = Loc + startDir * Radius;
            Vector3 endPos = Loc + endDir * Radius;

            Debug.DrawLine(startPos, endPos, color, duration);
        }
    }

    /// <summary>
    /// Draws a sphere in the Unity editor with the specified location, radius, color, number of segments, and duration.
    /// </summary>
    /// <param name="Loc">The location of the center of the sphere.</param>
    /// <param name="Radius">The radius of the sphere.</param>
    /// <param name="color">The color of the sphere lines.</param>
    /// <param name="segments">The number of segments used to draw the sphere lines. Default is 16.</param>
    /// <param name="duration">The duration of the sphere drawing in seconds. Default is -1, which draws it for a single frame.</param>
    /// <remarks>
    /// This method draws a sphere in a 3D Unity scene with the specified location, radius, color, number of segments, and duration. It uses three perpendicular circles on three different planes (XZ, YZ, and XY) to represent the sphere. Each circle is drawn using the DrawCircle method with the specified location, radius, color, number of segments, and duration.
    /// </remarks>
    /// <seealso cref="UnityEngine.Debug.DrawLine(Vector3, Vector3, Color, float)"/>
    public static void DrawSphere(Vector3 Loc, float Radius, Color color, float segments = 16, float duration = -1)
    {
        // Ignore in builds
        if (!UnityEngine.Application.isEditor)
        {
            return;
        }

        // Three circles around Y, Z and X, each started on an axis that lies in its plane.
        DrawCircle(Loc, Radius, color, Vector3.up, Vector3.forward, segments, duration);
        DrawCircle(Loc, Radius, color, Vector3.forward, Vector3.right, segments, duration);
        DrawCircle(Loc, Radius, color, Vector3.right, Vector3.up, segments, duration);
    }
    #endregion
}
