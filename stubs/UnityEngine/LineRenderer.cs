// Stand-in for the engine's UnityEngine.LineRenderer: holds its points, draws no line.
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        [SerializeField] Vector3[] positions = new Vector3[0];

        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }
}
