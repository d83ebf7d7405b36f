/*
 * Lists the states of a raid, from Sailing through Docking and Deploy to Sinking and Sunk.
 */
using Assets.Code;
using I2.Loc;
using UnityEngine;

public class RaiderSpawn : MonoBehaviour
{
    public enum RaidState
    {
        Sailing,
        Docking,
        Deploy,
        Idle,
        Sinking,
        Sunk
    }
}
