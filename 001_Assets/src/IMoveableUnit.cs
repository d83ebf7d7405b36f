using UnityEngine;

/// <summary>
/// None marks units that never move.
/// </summary>
public enum MoveType
{
    None, //They will not move
    Land,
    Air,
    Water,
};
/// <summary>
/// A unit that can move, be carried by another unit, or carry others.
/// </summary>
public interface IMoveableUnit
{
    public int TeamID();
    public MoveType GetMoveType();
    public void MoveTo(IMoveTarget target);
    public IMoveTarget GetMoveTarget();

    //DONT USE IF YOU CAN. Will teleport the unit to the location
    public void SetPos(Vector3 pos);
    public Vector3 GetPos();
    /// <summary>
    /// The formation slot position, which can differ from the shared move target's position.
    /// </summary>
    public Vector3 GetDestPos(); //for formations
    public int FormationIdx(); //for knowing how others in your squad moves.

    public void OnUnitTargetsUs(IMoveableUnit u);
    public void OnUnitStoppedTargetingUs(IMoveableUnit u);
    public void NotifyOtherUnitDeath(IMoveableUnit u);
    public void DestroyUnit();
    public bool CanCarry();
    public bool CanBeCarried();
    /// <summary>
    /// Returns false if the unit could not be picked up.
    /// </summary>
    public bool TryBeCarried();
    public void StopBeingCarried();
    public bool IsBeingCarried();
    public bool IsFullCapacity();
    /// <summary>
    /// Pending checks count loads that have been requested but have not arrived yet, so a carrier
    /// is not overbooked.
    /// </summary>
    public bool IsPendingFullCapacity();
    public bool IsPendingLoadTargets();
    public int GetRemainingCapacity();
    public int CarryCount();
    /// <summary>
    /// Valid indexes run from 0 to CarryCount minus 1.
    /// </summary>
    public IMoveableUnit GetCarried(int i);
    public bool PendingCarry(IMoveableUnit toLoad);
    /// <summary>
    /// Stable identity for the unit, independent of its object reference.
    /// </summary>
    public System.Guid GetGuid();
    public bool Arrived();
    public void TryUnload();
}
