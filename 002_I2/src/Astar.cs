/*
 * Runs an A* search over caller-defined nodes of type T, using delegates for the step cost, the
 * heuristic estimate and the neighbour list. FindPath wraps each reached T in an AstarPathNode,
 * records it in a dictionary, and queues it by F, the sum of G and the heuristic. The lowest-F
 * node is expanded each round, and its neighbours' G values are relaxed. The result runs from
 * start to end, or is null if the queue empties first. Both collections are cleared after every
 * search, so one instance can serve repeated calls, one at a time.
 */
using System.Collections.Generic;
using Priority_Queue;

public class Astar<T>
{
    /// <summary>
    /// Maps each T reached in the current search to its single node, so a neighbour reached again
    /// updates the existing entry.
    /// </summary>
    Dictionary<T, AstarPathNode> quickNodeLookup;
    SimplePriorityQueue<AstarPathNode> pQueue;

    EvaluateNodes pathFunction;
    EvaluateNodes heuristicFunction;
    GetNeighbors getNeighbors;

    public Astar(EvaluateNodes pathFunction, EvaluateNodes heuristicFunction, GetNeighbors getNeighbors)
    {
        this.pathFunction = pathFunction;
        this.heuristicFunction = heuristicFunction;
        this.getNeighbors = getNeighbors;

        pQueue = new SimplePriorityQueue<AstarPathNode>();
        quickNodeLookup = new Dictionary<T, AstarPathNode>();
    }

    void AddNode(AstarPathNode node)
    {
        pQueue.Enqueue(node, node.F);
        quickNodeLookup.Add(node.data, node);
    }

    public List<T> FindPath(T start, T end, bool debug = false)
    {
        List<T> path = null;

        // Returns a one-element path without searching.
        if (start.Equals(end))
        {
            path = new List<T>();
            path.Add(end);
            return path;
        }

        AstarPathNode startNode = new AstarPathNode();
        startNode.data = start;
        startNode.G = 0;
        startNode.F = heuristicFunction(start, end);
        AddNode(startNode);

        while (pQueue.Count > 0)
        {
            var curr = pQueue.Dequeue();

            // The goal counts as found when it is dequeued; following the previous links and then
            // reversing the list yields a start-first path.
            if (curr.data.Equals(end))
            {
                path = new List<T>();
                path.Add(curr.data);
                while (curr.previous != null)
                {
                    curr = curr.previous;
                    path.Add(curr.data);
                }
                path.Reverse();
                break;
            }
            // Visited nodes are closed: they are skipped whenever they appear again as neighbours.
            curr.visited = true;

            var neighbors = getNeighbors(curr.data);
            for (int i = 0; i < neighbors.Length; i++)
            {
                // Null entries are skipped, so getNeighbors may return arrays with gaps.
                if (neighbors[i]==null)
                    continue;
                AstarPathNode neighborNode = null;
                quickNodeLookup.TryGetValue(neighbors[i], out neighborNode);

                if(neighborNode==null)
                {
                    neighborNode = new AstarPathNode();
                    neighborNode.data = neighbors[i];
                    // A new node is queued with F still 0 and G infinite; the relaxation below
                    // then sets its real priority.
                    AddNode(neighborNode);
                }
                    
                if (neighborNode.visited)
                    continue;

                // Example: if curr.G is 3 and the step costs 2, temp is 5; a neighbour with G 7
                // drops to 5, its F becomes 5 plus its heuristic, and its previous link becomes
                // curr.
                float temp = curr.G + pathFunction(curr.data, neighbors[i]);

                if (temp < neighborNode.G)
                {
                    neighborNode.G = temp;
                    neighborNode.F = neighborNode.G + heuristicFunction(neighborNode.data, end);
                    neighborNode.previous = curr;

                    pQueue.UpdatePriority(neighborNode, neighborNode.F);
                }
            }
        }
        quickNodeLookup.Clear();
        pQueue.Clear();
        return path;
    }

    public class AstarPathNode
    {
        /// <summary>
        /// Starts infinite, so the first finite tentative cost always replaces it.
        /// </summary>
        public float G = float.PositiveInfinity;
        public float F;
        public AstarPathNode previous;

        public bool visited;

        public T data;
    }

    public delegate float EvaluateNodes(T prev, T curr);
    public delegate T[] GetNeighbors(T prev);
}
