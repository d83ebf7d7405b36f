// Stand-in for the engine's UnityEngine.RenderTexture: a render target's size and format; nothing renders into it.
namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 }
    public enum RenderTextureReadWrite { Default, Linear }

    public class RenderTexture : Texture
    {
        public static RenderTexture active; // the target ReadPixels reads
        public int depth;
        public RenderTextureFormat format;
        public RenderTextureReadWrite readWrite;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format; this.readWrite = readWrite;
        }
    }
}
