// Stand-in for the engine's UnityEngine.Texture2D: holds its pixels (row 0 at the bottom); PNG through ImageSharp.
using System;
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public TextureFormat format;
        Color[] px;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; format = textureFormat; px = new Color[width * height];
        }

        // Coordinates outside the texture repeat or clamp by wrapMode, as the engine does.
        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp)
                return Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1);
            return (((y % height) + height) % height) * width + ((x % width) + width) % width;
        }

        public Color GetPixel(int x, int y) => px[Index(x, y)];
        public void SetPixel(int x, int y, Color color) => px[Index(x, y)] = color;
        public Color[] GetPixels() => (Color[])px.Clone();
        public void SetPixels(Color[] colors) => Array.Copy(colors, px, px.Length);

        // Copies a block of the active render target, which nothing draws into here: the block turns black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (destX + x < width && destY + y < height) px[(destY + y) * width + destX + x] = Color.black;
        }

        // Uploads to the GPU in the engine; the pixels here are already in use.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        static byte B(float v) => (byte)MathF.Round(Math.Clamp(v, 0f, 1f) * 255f);

        public byte[] EncodeToPNG()
        {
            using var img = new Image<Rgba32>(width, height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = px[y * width + x];
                    img[x, height - 1 - y] = new Rgba32(B(c.r), B(c.g), B(c.b), B(c.a));
                }
            using var ms = new MemoryStream();
            img.SaveAsPng(ms);
            return ms.ToArray();
        }

        // Replaces size and pixels with the decoded PNG or JPG; false when the data is no image.
        public bool LoadImage(byte[] data)
        {
            Image<Rgba32> img;
            try { img = Image.Load<Rgba32>(data); }
            catch (ImageFormatException) { return false; }
            using (img)
            {
                width = img.Width; height = img.Height; format = TextureFormat.RGBA32; px = new Color[width * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        Rgba32 p = img[x, height - 1 - y];
                        px[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                    }
            }
            return true;
        }
    }
}
