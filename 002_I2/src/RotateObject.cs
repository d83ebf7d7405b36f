/*
 * Spins the object about its own up axis at 90 degrees per unscaled second while Enabled, which
 * Start sets to true.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public bool Enabled
    {
        get;
        set;
    }

    public RotateObject()
    {
    }

    void Start()
    {
        Enabled = true;
    }

    void Update()
    {
        if(Enabled)
            transform.Rotate(Vector3.up, Time.unscaledDeltaTime*90);
    }
}
