/*
 * On entering VR, sets the sorting order of every direct child canvas of the first GameUI found to
 * 1. It then applies the VR orders listed in canvasSettings.
 */
using UnityEngine;

public class VRCanvasOrder : MonoBehaviour
{
    [System.Serializable]
    public class CanvasSetting
    {
        public Canvas element;
        public int vrSortOrder;
    }
    public CanvasSetting[] canvasSettings;

    // Use this for initialization
    void Start()
    {
        VR.OnVRMode += OnVRMode;
    }

    void OnDestroy()
    {
        VR.OnVRMode -= OnVRMode;
    }

    private void OnVRMode()
    {
        GameUI ui = Resources.FindObjectsOfTypeAll<GameUI>()[0];
        foreach (Transform child in ui.transform)
        {
            child.GetComponent<Canvas>().sortingOrder = 1;
        }

        // Runs after the reset, so these values win for any canvas that is also a GameUI child.
        for (int i = 0; i < canvasSettings.Length; i++)
        {
            canvasSettings[i].element.sortingOrder = canvasSettings[i].vrSortOrder;
        }
    }
}
