/// <summary>Building.DragPlacementMode by its bare name, as BuildInfoUI reads it.</summary>
public static class DragPlacementMode
{
    public const Building.DragPlacementMode None = Building.DragPlacementMode.None;
}
