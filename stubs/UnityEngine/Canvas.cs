// Stand-in for the engine's UnityEngine.Canvas: holds how the UI would be placed; draws nothing.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public float planeDistance = 100f;
        public int sortingOrder;
        public Camera worldCamera;
    }
}
