using UnityEngine;

namespace Assets
{
    public class Pier : MonoBehaviour
    {
        void OnBuilt()
        {
            Building building = GetComponent<Building>();

            //So people can walk under the building
            building.RemoveFromTickablesDeferred();

            //Set cell type to none so we are on land
            Cell cell = building.GetCell();
            // Only the pier's own cell turns to land, so the tile is walkable only while the pier
            // stands.
            cell.Type = ResourceType.None;
        }
        /// <summary>
        /// Shared by wrecking and demolishing, which both give the cell back to water.
        /// </summary>
        void Remove()
        {
            Building building = GetComponent<Building>();

            //Set cell type back to water
            Cell cell = building.GetCell();
            cell.Type = ResourceType.Water;
        }
        void OnWrecked()
        {
            Remove();
        }

        void OnDemolished()
        {
            Remove();
        }

        void OnFinishedLoad()
        {
            // Only a finished pier leaves the tickables, as in OnBuilt.
            Building building = GetComponent<Building>();

            //So people can walk under the building
            if(building.IsBuilt())
                building.RemoveFromTickablesDeferred();
        }

        [System.Serializable]
        public class PierSaveData : SaveClass<Pier, PierSaveData>
        {
            public override PierSaveData Pack(Pier obj)
            {
                // Holds no fields; the built state is read from the Building on load.
                return this;
            }
            public override Pier Unpack(Pier obj)
            {
                var building = obj.GetComponent<Building>();
                // Setting the cell to land again after load keeps a saved, finished pier walkable.
                if (building.IsBuilt())
                    obj.OnBuilt();
                return obj;
            }
        }
    }
}
