/*
 * One cell of the AI layout grid, holding its coordinates, a planned-road flag, and the block and
 * building slot that claim it.
 */
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0219
#pragma warning disable 0649
public class AICell
{
    public int x;
    public int z;
    public bool Road;

    public AILayoutBlock blockReference;
    public AIBuildingMeta buildingMeta;

    public Cell GetWorldCell()
    {
        return World.inst.GetCellDataUnsafe(x, z);
    }

    [System.Serializable]
    public class SaveData : SaveClass<AICell, SaveData>
    {
        /// <summary>
        /// Only the road flag is saved; AILayoutSaveData.Unpack rebuilds the block and slot
        /// references from the saved block rectangles.
        /// </summary>
        private bool road;

        public override SaveData Pack(AICell v)
        {
            road = v.Road;

            return this;
        }

        public override AICell Unpack(AICell v)
        {
            v.Road = road;

            return v;
        }
    }
}
