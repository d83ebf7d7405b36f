/// <summary>The placement error a valid placement reports: none (GameUI tints the cell selector by it).</summary>
public static class PlacementError
{
    public const PlacementValidationResult None = PlacementValidationResult.Valid;
}
