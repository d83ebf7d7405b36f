/// <summary>
/// Packs rectangles into an area; the terrain chunks name its PackRect.
/// </summary>
public class RectanglePacker
{
    public class PackRect
    {
        public int x, y, width, height;
    }
}
