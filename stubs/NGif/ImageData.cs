// Stand-in for the GIF library's ImageData: one frame as packed RGB bytes, rows from the top.
public class ImageData
{
    public int width;
    public int height;
    public byte[] pixelData;
}
