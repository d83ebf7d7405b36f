/// <summary>The placement result a cell test passes with (the AI layout compares World.CanPlace against it).</summary>
public static class CellTest
{
    public const PlacementValidationResult Valid = PlacementValidationResult.Valid;
}
