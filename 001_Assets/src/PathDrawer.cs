/*
 * Turns villager paths into instanced line segments and point markers, drawn with one call for
 * each. AddPath writes transforms into two fixed arrays from the current fill position, and Draw
 * renders every slot up to that position. Clear rewinds the position so the next set of paths
 * overwrites the old ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PathDrawer : MonoBehaviour
{

    private struct PathIndex
    {
        public int start;
        public int end;
    }

    public static PathDrawer inst = null;

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Both arrays share slot indices: slot n holds a segment in points and the marker at that
    /// segment's start in marks.
    /// </summary>
    private Matrix4x4[] points = new Matrix4x4[1024];
    private Matrix4x4[] marks = new Matrix4x4[1024];
    private int currStart = 0;

    public float pathThickness = .5f;
    public float markerSize = 1f;
    public float heightOffset = 0.1f;
    public Material pathMarkerMat;
    public Mesh pathMesh;
    public Mesh markerMesh;

    List<PathIndex> paths = new List<PathIndex>();

    public void AddPath(Vector3 person, System.Collections.Generic.List<Vector3> path)
    {
        if (path.Count <= 0)
            return;

        var pi = new PathIndex();
        pi.start = currStart;
        // A path of N points takes N + 1 slots: one from the person to the first point, N - 1
        // between points, and a final marker slot. For example, 3 points at currStart 0 fill slots
        // 0 to 3 and move currStart to 4.
        pi.end = pi.start + path.Count + 1;
        // A path that would reach the end of the arrays is skipped entirely, which also keeps the
        // drawn count at 1023 or less, Unity's per-call instancing limit.
        if (pi.end < points.Length)
        {
            var markerScale = new Vector3(markerSize, markerSize, markerSize);

            var fdir = path[0] - person;
            var initialScale = new Vector3(pathThickness, pathThickness, fdir.magnitude);
            var quaternion = Quaternion.LookRotation(fdir, new Vector3(0.0f, 1.0f, 0.0f));
            // draw a path line form the person to the fist spot on our path
            Mathff.SetTRS(ref points[pi.start], person + new Vector3(0f, heightOffset, 0f), quaternion, initialScale);

            Mathff.SetTRS(ref marks[pi.start], person + new Vector3(0f, heightOffset, 0f), quaternion, markerScale);


            for (int i = 0; i < path.Count - 1; i++)
            {
                var stepDir = path[i + 1] - path[i];
                var scale = new Vector3(pathThickness, pathThickness, stepDir.magnitude);
                var q = Quaternion.LookRotation(stepDir, new Vector3(0.0f, 1.0f, 0.0f));
                Mathff.SetTRS(ref points[i + pi.start + 1], path[i] + new Vector3(0f, heightOffset, 0f), q, scale);
                Mathff.SetTRS(ref marks[i + pi.start + 1], path[i] + new Vector3(0f, heightOffset, 0f), q, markerScale);
            }

            // The final slot holds the last point's marker and an empty segment.
            var lastPos = path[path.Count - 1] + new Vector3(0f, heightOffset, 0f);
            // The last slot faces along the final segment, or along the person-to-first-point
            // direction when the path has a single point.
            var lastQ = Quaternion.LookRotation(path.Count > 1 ? path[path.Count - 1] - path[path.Count - 2] : fdir, new Vector3(0.0f, 1.0f, 0.0f));
            Mathff.SetTRS(ref points[pi.start + path.Count], lastPos, lastQ, Vector3.zero);
            Mathff.SetTRS(ref marks[pi.start + path.Count], lastPos, lastQ, markerScale);

            currStart = pi.end;
        }
    }

    public void Clear()
    {
        paths.Clear();
        currStart = 0;
    }

    public void Draw()
    {
        if (Assets.Settings.inst.supportsInstancing)
        {
            // currStart doubles as the instance count, so only the slots filled since the last
            // Clear are drawn.
            Graphics.DrawMeshInstanced(pathMesh, 0, pathMarkerMat, points, currStart);
            Graphics.DrawMeshInstanced(markerMesh, 0, pathMarkerMat, marks, currStart);
        } 
        else
        {
            
        }
    }
}
