// Stand-in for the engine's UnityEngine.Sprite: an image cut from a texture, never drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture;
    }
}
