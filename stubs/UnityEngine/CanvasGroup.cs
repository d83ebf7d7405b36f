// Stand-in for the engine's UnityEngine.CanvasGroup: holds the fade of a UI subtree.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
