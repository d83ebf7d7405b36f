// Stand-in for the engine's UnityEngine.LineRenderer: holds its points, draws no line.
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        [SerializeField] Vector3[] positions = { Vector3.zero, Vector3.forward }; // as the engine's new line: two points

        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }
}
