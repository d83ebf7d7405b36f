using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* over the world's cells for one worker thread. A step costs its length (1, or 1.41 on a
/// diagonal) times 1 + the cost function of the cell entered. Cells that preBlock reports are
/// never entered; cells that block reports are never entered either, unless passBlocked, when
/// they cost BlockedPenalty each, so the path crosses as few as it can and the caller trims it at
/// the first one. The start and end cells are never tested. With useUpper the cells also have an
/// upper level (wall tops, open where !isUpperGridBlocked), joined to the ground at stairs.
/// The result holds the points after the start cell, ending at end; it is empty when no path was
/// found.
/// </summary>
public class Pathfinder
{
    public delegate bool blocksPathTest(Cell c, int teamId);

    const float BlockedPenalty = 10000f;
    const float Diagonal = 1.41421356f;

    static readonly int[] dx = { 1, -1, 0, 0, 1, 1, -1, -1 };
    static readonly int[] dz = { 0, 0, 1, -1, 1, -1, 1, -1 };

    int width, height;
    float[] g;
    int[] parent;
    int[] seen;
    bool[] closed;
    int search;
    PriorityQueue<int, float> open = new PriorityQueue<int, float>();

    public void InitGrid(int width, int height)
    {
        this.width = width;
        this.height = height;
        int n = width * height * 2;
        g = new float[n];
        parent = new int[n];
        seen = new int[n];
        closed = new bool[n];
        search = 0;
    }

    /// <summary>
    /// A ground-level search with every move allowed, as the placement drag uses it.
    /// </summary>
    public void FindPathRaw(Vector3 start, Vector3 end, ref List<Vector3> path, blocksPathTest block, Func<Cell, int, int> cost)
    {
        FindPath(start, false, end, false, ref path, block, block, cost, 0, true, false, false);
    }

    public void FindPath(Vector3 start, bool startUpper, Vector3 end, bool endUpper, ref List<Vector3> path,
        blocksPathTest preBlock, blocksPathTest block, Func<Cell, int, int> cost, int teamId,
        bool diagonals, bool passBlocked, bool useUpper)
    {
        path.Clear();
        int layerSize = width * height;
        int s = Index(start) + (useUpper && startUpper ? layerSize : 0);
        int e = Index(end) + (useUpper && endUpper ? layerSize : 0);
        int ex = e % layerSize % width, ez = e % layerSize / width;

        search++;
        open.Clear();
        Visit(s, 0f, -1);
        open.Enqueue(s, 0f);
        while (open.Count > 0)
        {
            int c = open.Dequeue();
            if (closed[c])
            {
                continue;
            }
            closed[c] = true;
            if (c == e)
            {
                break;
            }
            int layer = c / layerSize, cx = c % layerSize % width, cz = c % layerSize / width;
            Cell cell = World.inst.GetCellDataUnsafe(cx, cz);
            if (useUpper && cell.isStairs)
            {
                if (layer == 1 || !cell.isUpperGridBlocked)
                {
                    TryStep(c, c + (layer == 0 ? layerSize : -layerSize), 0.5f, ex, ez);
                }
            }
            for (int d = 0; d < (diagonals ? 8 : 4); d++)
            {
                int nx = cx + dx[d], nz = cz + dz[d];
                if (nx < 0 || nz < 0 || nx >= width || nz >= height)
                {
                    continue;
                }
                int n = layer * layerSize + nz * width + nx;
                float extra = StepExtra(n, layer, s, e, preBlock, block, cost, teamId, passBlocked);
                if (extra < 0f)
                {
                    continue;
                }
                // A diagonal may not cut the corner of a cell it could not enter.
                if (d >= 4 && (StepExtra(layer * layerSize + cz * width + nx, layer, s, e, preBlock, block, cost, teamId, false) < 0f
                    || StepExtra(layer * layerSize + nz * width + cx, layer, s, e, preBlock, block, cost, teamId, false) < 0f))
                {
                    continue;
                }
                TryStep(c, n, (d < 4 ? 1f : Diagonal) * (1f + extra), ex, ez);
            }
        }
        if (seen[e] != search || !closed[e])
        {
            return;
        }
        for (int c = e; c != s; c = parent[c])
        {
            Cell cell = World.inst.GetCellDataUnsafe(c % layerSize % width, c % layerSize / width);
            path.Add(c >= layerSize ? World.GetCellHeightPos(cell) : cell.Center);
        }
        path.Reverse();
        if (path.Count == 0)
        {
            path.Add(end);
        }
        else
        {
            path[path.Count - 1] = new Vector3(end.x, path[path.Count - 1].y, end.z);
        }
    }

    int Index(Vector3 p)
    {
        int x = Mathff.Clamp((int)Math.Floor(p.x), 0, width - 1);
        int z = Mathff.Clamp((int)Math.Floor(p.z), 0, height - 1);
        return z * width + x;
    }

    /// <summary>
    /// The extra cost of entering node n, or -1 when it cannot be entered.
    /// </summary>
    float StepExtra(int n, int layer, int s, int e, blocksPathTest preBlock, blocksPathTest block, Func<Cell, int, int> cost, int teamId, bool passBlocked)
    {
        int layerSize = width * height;
        Cell cell = World.inst.GetCellDataUnsafe(n % layerSize % width, n % layerSize / width);
        if (n == s || n == e)
        {
            return Mathff.Max(0, cost(cell, teamId));
        }
        if (layer == 1)
        {
            return cell.isUpperGridBlocked ? -1f : Mathff.Max(0, cost(cell, teamId));
        }
        if (preBlock(cell, teamId))
        {
            return -1f;
        }
        float extra = Mathff.Max(0, cost(cell, teamId));
        if (block(cell, teamId))
        {
            if (!passBlocked)
            {
                return -1f;
            }
            extra += BlockedPenalty;
        }
        return extra;
    }

    void TryStep(int from, int to, float stepCost, int ex, int ez)
    {
        float ng = g[from] + stepCost;
        if (seen[to] == search && (closed[to] || g[to] <= ng))
        {
            return;
        }
        Visit(to, ng, from);
        int layerSize = width * height;
        int tx = to % layerSize % width, tz = to % layerSize / width;
        // Octile distance: never more than the real cost, as every step costs at least its length.
        int ax = Mathff.Abs(tx - ex), az = Mathff.Abs(tz - ez);
        open.Enqueue(to, ng + Mathff.Max(ax, az) + (Diagonal - 1f) * Mathff.Min(ax, az));
    }

    void Visit(int n, float cost, int from)
    {
        seen[n] = search;
        closed[n] = false;
        g[n] = cost;
        parent[n] = from;
    }
}
