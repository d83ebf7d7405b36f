using UnityEngine;

/// <summary>
/// Component wrapper that ties a RenderInstance's visibility to the behaviour's enabled state.
/// </summary>
public class RenderInstanceBehaviour : MonoBehaviour
{
    // To be set by user
    public Mesh mesh;
    public Material material;
    RenderInstance renderInstance;

    void Awake()
    {
        // Mesh and material must be assigned before Awake, because the sort code is built from
        // their names here.
        renderInstance = new RenderInstance(mesh, material);
    }

    void OnEnable()
    {
        renderInstance.Visible = true;
    }

    void OnDisable()
    {
        renderInstance.Visible = false;
    }

    // If the behaviour is enabled, but it's local scale or position ever changes, you should manually adjust your matrix
    // Since that is the whole point of this class, though, you'll likely call the other methods for performance reasons
    public void MatchUnityTransform()
    {
        // The transform isn't followed automatically, so this call is needed after the object
        // moves.
        renderInstance.UpdateMatrix(this.transform.localToWorldMatrix);
    }

    public void SetMaterial(Material material)
    {
        renderInstance.SetMaterial(material);
    }
    public void SetMesh(Mesh mesh)
    {
        renderInstance.SetMesh(mesh);
    }

    public void UpdateMatrix(Matrix4x4 matrix)
    {
        renderInstance.UpdateMatrix(matrix);
    }

    public void UpdateTS(Vector3 pos, Vector3 scale)
    {
        renderInstance.UpdateTS(pos, scale);
    }

    public void UpdateTRS(Vector3 pos, Quaternion rot, Vector3 scale)
    {
        renderInstance.UpdateTRS(pos, rot, scale);
    }
}
