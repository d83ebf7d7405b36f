using UnityEngine;

/// <summary>Helpers for the panels that float in the world in VR.</summary>
public static class VRUtil
{
    public static void FloatUI(GenericUIVR ui, Vector3 target)
    {
        FloatUI(ui, target, null);
    }

    /// <summary>
    /// In VR, puts the panel's canvas on the line from the camera toward target at the UI distance,
    /// turned toward the camera, and draws the line from target to the panel. Out of VR the panel
    /// stays on the screen and nothing moves.
    /// </summary>
    public static void FloatUI(GenericUIVR ui, Vector3 target, VRLineToUI line)
    {
        if (!VR.inVR)
            return;
        Vector3 cam = Camera.main.transform.position;
        Transform t = ui.canvas.transform;
        t.position = cam + (target - cam).normalized * VR.DistanceToUI();
        t.rotation = Quaternion.LookRotation(t.position - cam);
        if (line != null)
        {
            line.SetLine(target, t.position);
            line.gameObject.SetActive(true);
        }
    }
}
