/*
 * Spins the blades by unscaled time, so they turn even while paused.
 */
using UnityEngine;

public class WindmillDisplayBlades : MonoBehaviour
    {
    public Transform blades;
    void Update()
        {
        blades.Rotate(Time.unscaledDeltaTime * -30, 0, 0);
        }
    }
