// Stand-in for the engine's UnityEngine.CanvasGroup: holds the fade and input settings of a UI subtree.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }
}
