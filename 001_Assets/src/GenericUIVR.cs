/*
 * Converts a screen-space UI canvas into a world-space panel for VR. RunConversion sizes the
 * canvas to its child rect, centres the child, and gives any component there that has an empty
 * VRLine field a new line instance. Each frame, Update follows an optional mount point and scales
 * with the eye size. LateUpdate turns the VRTK canvas interaction on or off to match a chosen
 * object's active state. Resize marks a rebuild so that this mirroring skips one frame.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using VRTK;

public class GenericUIVR : VRConversionScript
{
    public Transform mountPoint;
    public Canvas canvas;
    public RectTransform childRect;
    public Vector2 pivot = new Vector2(0.5f, 0);
    public Vector3 scale = new Vector3(0.001f, 0.001f, 0.001f);

    public GameObject objectToMirrorEnabledStatus;

    public bool scaleWithEye = true;

    public VRTK_UICanvas uiCanvas = null;

    private bool rebuilding = false;

    public void Resize()
    {
        // rebuilding makes the next LateUpdate leave uiCanvas disabled; it is cleared there
        // afterwards.
        rebuilding = true;
        if (uiCanvas != null)
        {
            uiCanvas.enabled = false;
        }

        RectTransform rt = canvas.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(childRect.sizeDelta.x, childRect.sizeDelta.y);
        childRect.localPosition = Vector3.zero;
    }

    public override void RunConversion()
    {
        enabled = true;
        canvas.renderMode = RenderMode.WorldSpace;
        RectTransform rt = canvas.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(childRect.sizeDelta.x, childRect.sizeDelta.y);
        // The world-space canvas is scaled down from pixels; the default 0.001 makes 1000 pixels
        // one unit.
        rt.localScale = scale;

        // Centring the child's pivot and anchors lets the canvas size follow it exactly, while the
        // canvas pivot comes from the pivot field, bottom-centre by default.
        childRect.pivot = childRect.anchorMax = childRect.anchorMin = new Vector2(0.5f, 0.5f);
        childRect.localPosition = Vector3.zero;
        canvas.GetComponent<RectTransform>().pivot = pivot;

        if (canvas.GetComponent<VRTK_UICanvas>() != null)
        {
            uiCanvas = canvas.GetComponent<VRTK_UICanvas>();
            uiCanvas.enabled = false;
        }
        if (canvas.GetComponent<RectMask2D>() != null)
        {
            canvas.GetComponent<RectMask2D>().enabled = true;
        }

        if (objectToMirrorEnabledStatus == null)
        {
            // When no object is set, the canvas interaction follows the child panel's own active
            // state.
            objectToMirrorEnabledStatus = childRect.gameObject;
        }
        canvas.worldCamera = Camera.main;
        Component[] allComps = childRect.GetComponents<Component>();
        for (int i = 0; i < allComps.Length; i++)
        {

            // Reflection finds a field named VRLine, public or not, on any component, so panels
            // such as GeneralUILarge get a line without holding a typed reference to this class.
            FieldInfo field = allComps[i].GetType().GetField("VRLine", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null && field.GetValue(allComps[i]) == null)
            {
                GameObject obj = VR.GetVRLineInstance();
                obj.transform.SetParent(transform, false);
                obj.transform.SetAsLastSibling();
                field.SetValue(allComps[i], obj.GetComponent<VRLineToUI>());
                obj.SetActive(false);
            }
        }
    }

    public override void Update()
    {
        if (mountPoint != null)
        {
            canvas.transform.position = mountPoint.position;
            // The extra 90° around x lays the canvas flat relative to the mount's orientation.
            canvas.transform.rotation = mountPoint.rotation * Quaternion.Euler(90, 0, 0);
        }
        if (scaleWithEye && VR.eyeSize)
        {
            // Scale is uniform and uses only scale.x multiplied by the eye-size object's local
            // scale.
            canvas.GetComponent<RectTransform>().localScale = VR.eyeSize.transform.localScale * scale.x;
        }

    }

    public void LateUpdate()
    {
        if (uiCanvas != null && !rebuilding)
        {
            uiCanvas.enabled = objectToMirrorEnabledStatus.activeSelf;
        }
        rebuilding = false;
    }
}
