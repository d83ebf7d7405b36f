/*
 * Abstracts pointer input: a world ray, primary, secondary and tertiary button states, and
 * world-to-screen projection.
 */
using UnityEngine;

public interface IPointer
{
    Ray GetRay();
    bool GetPrimaryDown();
    bool GetPrimaryDownThisFrame();
    bool GetPrimaryUp();
    bool GetSecondaryDown();
    bool GetSecondaryUp();

    bool GetTertiaryDown();
    bool GetTertiaryUp();

    Vector3 GetScreenPos(Vector3 worldPos);


}
