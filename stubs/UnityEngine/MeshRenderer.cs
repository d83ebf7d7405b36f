// Stand-in for the engine's UnityEngine.MeshRenderer: renders its MeshFilter's mesh (here: gives its bounds).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
        protected override Mesh BoundsMesh => GetComponent<MeshFilter>()?.sharedMesh;
    }
}
