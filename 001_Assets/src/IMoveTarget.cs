/*
 * Contract for move targets: a world position plus an integer team ID.
 */
using UnityEngine;

public interface IMoveTarget
{
    public Vector3 GetPos();
    public int TeamID();
}
