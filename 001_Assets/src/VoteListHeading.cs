/// <summary>
/// A heading in the streamer settings list; its term is "VoteHeading" + TitleSegment.
/// </summary>
public class VoteListHeading
{
    public string TitleSegment;

    public string GetTitleTerm()
    {
        return "VoteHeading" + TitleSegment;
    }
}
