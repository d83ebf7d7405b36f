// Stand-in for NGif's AnimatedGifEncoder: streams an animated GIF, frames quantized and packed by ImageSharp.
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.PixelFormats;

namespace NGif
{
    public class AnimatedGifEncoder
    {
        Stream output;
        bool started;
        int delay, repeat = -1;

        public void Start(FileStream os) { output = os; started = false; }

        // Continues a finished file: the trailer is overwritten by the next frame.
        public void Reopen(FileStream os, int w, int h)
        {
            output = os;
            started = os.Length > 0;
            os.Seek(started ? -1 : 0, SeekOrigin.End);
            if (started && os.ReadByte() == 0x3B) os.Seek(-1, SeekOrigin.End);
        }

        public void SetDelay(int ms) { delay = ms / 10; }

        // -1: play once; 0: loop for ever; n: repeat n times.
        public void SetRepeat(int iter) { repeat = iter; }

        // NeuQuant's sampling factor has no counterpart in ImageSharp's quantizer: every pixel is used.
        public void SetQuality(int quality) { }

        public void AddFrame(ImageData im)
        {
            byte[] gif;
            using (var img = Image.LoadPixelData<Rgb24>(im.pixelData, im.width, im.height))
            using (var ms = new MemoryStream())
            {
                img.SaveAsGif(ms, new GifEncoder { ColorTableMode = GifColorTableMode.Local });
                gif = ms.ToArray();
            }
            var w = new BinaryWriter(output);
            if (!started)
            {
                w.Write("GIF89a"u8.ToArray());
                w.Write((ushort)im.width); w.Write((ushort)im.height); w.Write(new byte[] { 0x70, 0, 0 });
                if (repeat >= 0) { w.Write(new byte[] { 0x21, 0xFF, 11 }); w.Write("NETSCAPE2.0"u8.ToArray()); w.Write(new byte[] { 3, 1 }); w.Write((ushort)repeat); w.Write((byte)0); }
                started = true;
            }
            // Copy the one image of ImageSharp's file, its colours made the frame's local table; drop its extensions.
            int p = 13, gct = (gif[10] & 0x80) != 0 ? 3 << ((gif[10] & 7) + 1) : 0, gctAt = p;
            p += gct;
            while (gif[p] == 0x21) { p += 2; while (gif[p] != 0) p += gif[p] + 1; p++; }
            w.Write(new byte[] { 0x21, 0xF9, 4, 0 }); w.Write((ushort)delay); w.Write(new byte[] { 0, 0 });
            int packed = gif[p + 9];
            w.Write(gif, p, 9);
            if ((packed & 0x80) != 0 || gct == 0) w.Write((byte)packed);
            else { w.Write((byte)(0x80 | (gif[10] & 7))); w.Write(gif, gctAt, gct); }
            int start = p + 9 + 1;
            p = start + ((packed & 0x80) != 0 ? 3 << ((packed & 7) + 1) : 0) + 1;
            while (gif[p] != 0) p += gif[p] + 1;
            w.Write(gif, start, p + 1 - start);
            w.Flush();
        }

        public void Finish() { output.WriteByte(0x3B); output.Flush(); }
    }

    // Stand-in for NGif's GifDecoder: reads every frame through ImageSharp.
    public class GifDecoder
    {
        Image<Rgb24> image;

        // 0: read; 1: not a readable GIF.
        public int Read(FileStream inStream)
        {
            try { image = Image.Load<Rgb24>(inStream); return 0; }
            catch (System.Exception) { return 1; }
        }

        public int GetFrameCount() { return image.Frames.Count; }

        public ImageData GetFrame(int n)
        {
            var f = image.Frames[n];
            var d = new ImageData { width = f.Width, height = f.Height, pixelData = new byte[3 * f.Width * f.Height] };
            f.CopyPixelDataTo(d.pixelData);
            return d;
        }
    }
}
