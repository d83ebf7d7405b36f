/*
 * Places the main menu canvas at the midpoint of whichever grid edge the VR headset faces when the
 * menu is enabled, turned outward from the grid center and tilted 25 degrees. RunConversion turns
 * the canvas into a world-space canvas sized to size and scaled by scale, with pivots set so the
 * child panel sits at the bottom center.
 */
using UnityEngine;
using UnityEngine.UI;
using VRTK;

public class MainMenuVR : GenericUIVR
{
    public GameObject headset;
    private Vector3 headsetStartDirection;
    /// <summary>
    /// A Vector2 assigned to a Vector3, so z is 0 and the canvas is sized 1280 by 800.
    /// </summary>
    private Vector3 size = new Vector2(1280, 800);

    // Use this for initialization
    void OnEnable()
    {
        headsetStartDirection = headset.transform.forward.xz().normalized;

        // Edge midpoints as fractions of the grid; each one minus the center (0.5, 0, 0.5) gives
        // an outward direction.
        Vector3[] cornerDirections = new Vector3[] { new Vector3(0, 0, 1f / 2f), new Vector3(1f / 2f, 0, 1), new Vector3(1, 0, 1f / 2f), new Vector3(1f / 2f, 0, 0) };
        float bestAngleBetween = -1;
        int bestIdx = 0;
        for (int i = 0; i < cornerDirections.Length; ++i)
        {
            float angleBetween = Vector3.Dot((cornerDirections[i] - new Vector3(0.5f, 0, 0.5f)).normalized, headsetStartDirection);
            // Keeps the largest dot product. Example: a headset facing +z gives dot 1 for (0.5, 0,
            // 1), so index 1 wins and the menu goes to (GridWidth/2, 0, GridHeight).
            if (angleBetween > bestAngleBetween)
            {
                bestAngleBetween = angleBetween;
                bestIdx = i;
            }
        }

        transform.position = new Vector3(World.inst.GridWidth * cornerDirections[bestIdx].x, 0, World.inst.GridHeight * cornerDirections[bestIdx].z);
        Vector3 up = (transform.position - new Vector3(World.inst.GridWidth, 0, World.inst.GridHeight) / 2).normalized;
        // Faces the canvas away from the grid center along that direction, then tilts it 25
        // degrees about its x axis.
        transform.rotation = Quaternion.LookRotation(up, Vector3.up) * Quaternion.Euler(25, 0, 0);
    }

    public override void RunConversion()
    {
        enabled = true;
        //  Force Canvas to be setup for VR playback
        canvas.renderMode = RenderMode.WorldSpace;

        // Must set transform position before setting pivot
        var originalPos = canvas.transform.position;
        canvas.transform.position = originalPos;
        canvas.GetComponent<RectTransform>().pivot = pivot;

        childRect.pivot = new Vector2(0.5f, 0.0f);
        childRect.localPosition = Vector3.zero;

        // uiCanvas and the RectMask2D are touched only when those components exist on the canvas.
        if (canvas.GetComponent<VRTK.VRTK_UICanvas>() != null)
            uiCanvas = canvas.GetComponent<VRTK.VRTK_UICanvas>();
        if (canvas.GetComponent<RectMask2D>() != null)
            canvas.GetComponent<RectMask2D>().enabled = true;

        // When no object is set, childRect's own GameObject is used for the enabled-state mirror.
        if (objectToMirrorEnabledStatus == null)
            objectToMirrorEnabledStatus = childRect.gameObject;

        canvas.GetComponent<RectTransform>().sizeDelta = size;
        canvas.transform.localScale = scale;
        // A world-space canvas uses this camera for its event handling.
        canvas.worldCamera = Camera.main;
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
    }
}
