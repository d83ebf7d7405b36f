/*
 * Draws an animated selection box on the ground: Tick places four corner pieces and four edge bars
 * around a footprint of size, pulses their spacing with a sine wave and blends between a highlight
 * look and a select look as mode changes. Callers move it with SetTargetWorldBounds and tint it
 * with SetColor. SetGameBrush and SetHoverIcon swap which cursor brush and hover icon are shown.
 */
using UnityEngine;

public class Selector : MonoBehaviour
{
    public enum Mode
    {
        Selecting,
        Highlighting
    }
    public GameObject bottomNorthCube, bottomSouthCube, bottomWestCube, bottomEastCube;
    public GameObject topNorthCube, topSouthCube, topWestCube, topEastCube;
    public GameObject verticalNorthCube, verticalSouthCube, verticalWestCube, verticalEastCube;
    public GameObject fill;
    public GameObject[] bottomCorners, topCorners;
    Vector3 size;
    /// <summary>
    /// Bar thickness; overwritten in Start with the bar's own y scale.
    /// </summary>
    float smallSideScale = .1f;
    /// <summary>
    /// Blend factor from 0 (highlighting) to 1 (selecting); it grows the corners and shrinks the
    /// bars toward barScaleSelected.
    /// </summary>
    public float cornerScaleIn;
    float totalTime;
    public GameObject oldBrush, oldIcon;
    public Mode mode = Mode.Highlighting;

    public float barScaleSelected = .3f;
    public float barScaleHighlighted = .6f;
    public float minBounce = .9f, maxBounce = 1.1f;
    public float bounceSpeed = 10;
    public float cornerScaleSpeed = 10;

    public GameObject[] gameBrushes = new GameObject[18];
    public GameObject[] hoverIcons = new GameObject[7];

    void Start()
    {
        // Takes the bar thickness from the scene object and hides every brush and icon, so only
        // the one later chosen by SetGameBrush or SetHoverIcon is shown.
        smallSideScale = bottomNorthCube.transform.localScale.y;
        for (int i = 0; i < gameBrushes.Length; i++)
            if (gameBrushes[i])
                gameBrushes[i].SetActive(false);
        for (int i = 0; i < hoverIcons.Length; i++)
            if (hoverIcons[i])
                hoverIcons[i].SetActive(false);
    }

    public void SetColor(Color col)
    {
        bottomNorthCube.GetComponent<MeshRenderer>().material.color = col;
        bottomSouthCube.GetComponent<MeshRenderer>().material.color = col;
        bottomEastCube.GetComponent<MeshRenderer>().material.color = col;
        bottomWestCube.GetComponent<MeshRenderer>().material.color = col;
        for (int i = 0; i < bottomCorners.Length; i++)
            bottomCorners[i].GetComponent<MeshRenderer>().material.color = col;
    }

    public void SetTargetWorldBounds(Vector3 center, Vector3 newSize)
    {
        transform.position = center;
        size = newSize;
    }

    public void SetGameBrush(GameUI.CursorBrushes newBr)
    {
        // Indexes gameBrushes by the enum value, so array order must follow GameUI.CursorBrushes;
        // a null slot just hides the previous brush.
        var newObj = gameBrushes[(int)newBr];
        if (newObj != oldBrush)
        {
            if (oldBrush)
                oldBrush.SetActive(false);
            if (newObj)
                newObj.SetActive(true);
            oldBrush = newObj;
        }
    }

    public void SetHoverIcon(GameUI.HoverIcons newIcon)
    {
        var newObj = hoverIcons[(int)newIcon];
        if (newObj != oldIcon)
        {
            if (oldIcon)
                oldIcon.SetActive(false);
            if (newObj)
                newObj.SetActive(true);
            oldIcon = newObj;
        }
    }

    public void SetFillY(float y)
    {
        fill.transform.localScale = new Vector3(size.x, y, size.z);
    }

    void Update()
    {
        // Unscaled time keeps the pulse running even when the game's time scale is zero.
        Tick(Time.unscaledDeltaTime);
    }

    internal void Tick(float dt)
    {
        totalTime += dt;
        // t cycles between 0 and 1; with bounceSpeed 10 one full pulse takes about 0.63 seconds.
        var t = (Mathf.Sin(totalTime * bounceSpeed) + 1) / 2f;

        var thick = Mathff.Lerp(minBounce, maxBounce, t);
        // A zero size makes corner zero, so all corner pieces collapse onto the center.
        if (size == Vector3.zero)
            thick = 0;

        // Corners sit at half of size minus thick from the center; e.g. size (4,1,2) with thick 1
        // gives corner (3,1,1), so the pieces land at x ±1.5 and z ±0.5.
        var corner = size - new Vector3(1, 0, 1) * thick;
        bottomCorners[0].transform.localPosition = new Vector3(corner.x / 2f, 0, -corner.z / 2f);
        bottomCorners[1].transform.localPosition = new Vector3(-corner.x / 2f, 0, corner.z / 2f);
        bottomCorners[2].transform.localPosition = new Vector3(-corner.x / 2f, 0, -corner.z / 2f);
        bottomCorners[3].transform.localPosition = new Vector3(corner.x / 2f, 0, corner.z / 2f);
        for (int i = 0; i < 4; i++)
            bottomCorners[i].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, cornerScaleIn);

        // off pushes bars outward when thick is below 1 and inward when above: thick 0.9 gives
        // 0.05 and thick 1.1 gives -0.05.
        var off = (1 - thick) * .5f;
        float barScale = Mathff.Lerp(barScaleHighlighted, barScaleSelected, cornerScaleIn);

        var dims = size * barScale;
        // Bars get zero thickness once they would have no length, so they disappear completely.
        float thicc = barScale > .0001f ? smallSideScale : 0;
        if (dims == Vector3.zero)
            thicc = 0;
        bottomNorthCube.transform.localScale = new Vector3(dims.x, thicc, thicc);
        // Bars along x sit at the -z and +z edges and bars along z at the +x and -x edges, each
        // shifted outward by off.
        bottomNorthCube.transform.localPosition = new Vector3(0, 0, -size.z / 2 + -off);
        bottomSouthCube.transform.localScale = new Vector3(dims.x, thicc, thicc);
        bottomSouthCube.transform.localPosition = new Vector3(0, 0, size.z / 2 + off);
        bottomWestCube.transform.localScale = new Vector3(thicc, thicc, dims.z);
        bottomWestCube.transform.localPosition = new Vector3(size.x / 2 + off, 0, 0);
        bottomEastCube.transform.localScale = new Vector3(thicc, thicc, dims.z);
        bottomEastCube.transform.localPosition = new Vector3(-size.x / 2 + -off, 0, 0);

        // Moves cornerScaleIn toward 0 or 1 at cornerScaleSpeed per second; at 10 a full switch
        // takes 0.1 seconds, and the clamp holds it at the end.
        if (mode == Mode.Highlighting)
            cornerScaleIn -= dt * cornerScaleSpeed;
        else
            cornerScaleIn += dt * cornerScaleSpeed;
        cornerScaleIn = Mathff.Clamp01(cornerScaleIn);
    }
}
