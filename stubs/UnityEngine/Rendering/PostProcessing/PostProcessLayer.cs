// Stand-in for the post-processing package's UnityEngine.Rendering.PostProcessing namespace (PostProcessLayer): imported, none of it used.
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessLayer : MonoBehaviour
    {
    }
}
