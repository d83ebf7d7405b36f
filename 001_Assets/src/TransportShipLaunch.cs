/*
 * Acts as a one-shot launcher. Once built, it spawns a ship at the building's centre, turned like
 * its first child, and then demolishes its own building on the next Update.
 */
using UnityEngine;
using Assets.Code;

public class TransportShipLaunch : MonoBehaviour
{
    public Transform actualTransformShipPrefab;

    private bool doDemolish;

	void OnBuilt()
	{
        Transform ship = Instantiate(actualTransformShipPrefab);
        ship.GetComponent<ShipBase>().SetPos(GetComponent<Building>().Center());
        ship.rotation = transform.GetChild(0).rotation;
        doDemolish = true;
    }

    private void Update()
    {
        if (doDemolish)
        {
            World.inst.DemolishBuilding(GetComponent<Building>(), false);
            doDemolish = false;
        }
    }
}
