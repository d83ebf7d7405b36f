// Stand-in for the engine's UnityEngine.MeshFilter: the mesh a renderer shows.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        // The first read gives this filter its own copy of the shared mesh (or a new empty one), as the engine does.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh != null && sharedMesh.owner == this) return sharedMesh;
                return sharedMesh = new Mesh(sharedMesh ?? new Mesh()) { owner = this };
            }
            set => sharedMesh = value;
        }
    }
}
