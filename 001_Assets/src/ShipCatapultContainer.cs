/*
 * Spawns a catapult under the child transform named ShipCatapult and marks it manned each frame
 * while the TroopTransportShip on this object carries anyone.
 */
using UnityEngine;

public class ShipCatapultContainer : MonoBehaviour
{
    public Catapult catapultPrefab;
    internal Catapult catapult;
    TroopTransportShip transport;

    void Start()
    {
        catapult = Instantiate(catapultPrefab);
        Transform t = transform.Find("ShipCatapult");
        catapult.transform.SetParent(t, true);
        catapult.transform.localPosition = Vector3.zero;
        catapult.transform.localRotation = Quaternion.identity;
        transport = GetComponent<TroopTransportShip>();
    }

    void Update()
    {

        catapult.manned = transport.CarryCount() != 0;
    }
}
