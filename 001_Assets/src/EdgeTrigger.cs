/// <summary>
/// Remembers the last value it was given and tells when that value goes from true to false.
/// </summary>
public class EdgeTrigger
{
    bool last;

    public EdgeTrigger(bool initial)
    {
        last = initial;
    }

    public bool CheckFalling(bool value)
    {
        bool falling = last && !value;
        last = value;
        return falling;
    }
}
