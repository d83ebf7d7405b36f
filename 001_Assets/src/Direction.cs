/// <summary>
/// Four compass directions; declaration order makes North 0 through West 3.
/// </summary>
public enum Direction
{
    North,
    South,
    East,
    West,
}
