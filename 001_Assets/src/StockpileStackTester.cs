/*
 * Test component that adds one unit to the Stack on its object every frame while increment is set,
 * and removes one otherwise.
 */
using Assets.Code;
using UnityEngine;

public class StockpileStackTester : MonoBehaviour
{
    private Timer timer = new Timer(1f);

    private bool increment = true;

    private void Update()
    {
        Stack component = GetComponent<Stack>();
        if (increment)
        {
            component.Add(1);
        }
        else
        {
            component.Remove(1);
        }
    }
}
