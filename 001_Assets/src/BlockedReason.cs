/// <summary>The reason nothing blocks a placement (a moat compares World.CanPlace against it).</summary>
public static class BlockedReason
{
    public const PlacementValidationResult None = PlacementValidationResult.Valid;
}
