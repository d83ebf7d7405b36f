// Stand-in for the engine's UnityEngine.SkinnedMeshRenderer: its mesh and blend shape weights, held.
using System.Collections.Generic;

namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        readonly Dictionary<int, float> blendShapeWeights = new Dictionary<int, float>();

        protected override Mesh BoundsMesh => sharedMesh;
        public void SetBlendShapeWeight(int index, float value) => blendShapeWeights[index] = value;
    }
}
