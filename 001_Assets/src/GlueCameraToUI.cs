/*
 * Renders a camera into a point-filtered render texture made at Awake and shows it through this
 * object's RawImage, rendering by hand every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlueCameraToUI : MonoBehaviour
{
    public Camera cam;
    RenderTexture rTexture;
    public int width = 500;
    public int height = 500;

    void Awake()
    {
        rTexture = new RenderTexture(width, height, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
        rTexture.filterMode = FilterMode.Point;
        cam.targetTexture = rTexture;
        GetComponent<RawImage>().texture = rTexture;
    }

    // Update is called once per frame
    void Update()
    {
        cam.Render();
    }
}
