/*
 * Shows a path as instanced marker meshes along its points plus a highlighted destination tile,
 * and stays alive as a one-off effect until both have faded. ShowPath fills the marker matrices
 * and resets a timer. LateUpdate draws the markers every frame and, once the timer runs out,
 * shrinks the destination marker and stops drawing path markers. IsAlive reports false only when
 * both scales have reached near zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommandPathMarker : OneOffEffect
{
    Selector destClickMarker;

    float pathMarkerTime;
    public float pathMarkerFullScaleTime = 0.5f;
    Vector3 pathMarkerScale = new Vector3(0.1f, 0.1f, 0.1f);
    int markerCount;
    /// <summary>
    /// Fixed capacity of 64 markers; longer paths are cut to their first 64 points.
    /// </summary>
    Matrix4x4[] pathMarkers = new Matrix4x4[64];

    public Mesh pathMarkerMesh;

    Material currMarkerMaterial;
    public Material pathMarkerMaterial;
    public Material pathMarkerMaterialArmyTarget;

    /// <summary>
    /// Created lazily on the first ShowPath and reused afterwards; it is rotated 45° about the
    /// vertical axis and hidden until a path is shown.
    /// </summary>
    void InitDestClickMarker()
    {
        if (!destClickMarker)
        {
            destClickMarker = Object.Instantiate(GameUI.inst.CellHighlighterPrefab).GetComponent<Selector>();
            destClickMarker.transform.Rotate(0, 45, 0);
            destClickMarker.GetComponent<Selector>().SetTargetWorldBounds(Vector3.zero, new Vector3(0.5f, 0.0f, 0.5f));
            destClickMarker.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        Object.Destroy(destClickMarker);
        destClickMarker = null;
    }

    public override void Init()
    {
        base.Init();
        if (destClickMarker)
        {
            destClickMarker.gameObject.SetActive(true);
        }
    }

    public override void Shutdown()
    {
        base.Shutdown();
        if (destClickMarker)
        {
            destClickMarker.gameObject.SetActive(false);
        }
    }

    public void ShowPath(List<Vector3> displayPath)
    {
        InitDestClickMarker();
        // An empty path leaves the previous markers and timer unchanged.
        if (displayPath.Count > 0)
        {
            pathMarkerScale = new Vector3(0.1f, 0.1f, 0.1f);
            // Restarts the countdown, so a new path stays at full size for pathMarkerFullScaleTime
            // seconds again.
            pathMarkerTime = pathMarkerFullScaleTime;
            markerCount = 0;
            for (int i = 0; i < displayPath.Count && markerCount < pathMarkers.Length; i++)
            {
                Mathff.SetTS(ref pathMarkers[markerCount++], displayPath[i], pathMarkerScale);
            }

            destClickMarker.gameObject.SetActive(true);
            destClickMarker.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            currMarkerMaterial = pathMarkerMaterial;
            destClickMarker.SetColor(new Color(0.0f, 1.0f, 1.0f, 1.0f));
            destClickMarker.SetTargetWorldBounds(displayPath[displayPath.Count - 1], new Vector3(0.75f, 0.0f, 0.75f));
        }
    }

    /// <summary>
    /// Alive while either scale has all components at or above 0.001. The destination marker
    /// shrinks from 1 at 4.1 units per second, so the effect ends roughly a quarter second after
    /// the timer expires.
    /// </summary>
    public override bool IsAlive()
    {
        Vector3 scale = destClickMarker.transform.localScale;
        return
            ((pathMarkerScale.x >= 0.001f &&
             pathMarkerScale.y >= 0.001f &&
             pathMarkerScale.z >= 0.001f) ||
             (scale.x >= 0.001f &&
             scale.y >= 0.001f &&
             scale.z >= 0.001f))
            ;
    }

    internal void SetPathBlue()
    {
        currMarkerMaterial = pathMarkerMaterial;
        destClickMarker.SetColor(new Color(0.0f, 1, 1, 1f));
    }

    internal void SetPathRed()
    {
        currMarkerMaterial = pathMarkerMaterialArmyTarget;
        destClickMarker.SetColor(new Color(1, 0.0f, 0, 1f));
    }

    void LateUpdate()
    {
        if (currMarkerMaterial == null)
        {
            currMarkerMaterial = pathMarkerMaterial;
        }
        // Falls back to one DrawMesh call per marker when instancing is unsupported.
        if (Assets.Settings.inst.supportsInstancing)
        {
            Graphics.DrawMeshInstanced(pathMarkerMesh, 0, currMarkerMaterial, pathMarkers, markerCount);
        }
        else
        {
            for (int i = 0; i < markerCount; i++)
            {
                Graphics.DrawMesh(pathMarkerMesh, pathMarkers[i], currMarkerMaterial, 0);
            }
        }
        // Unscaled delta time keeps the fade running while the game's time scale is changed or
        // zero.
        pathMarkerTime -= Time.unscaledDeltaTime;
        if (pathMarkerTime < 0)
        {
            pathMarkerScale = Vector3.MoveTowards(pathMarkerScale, Vector3.zero, 2.0f * Time.unscaledDeltaTime);
            destClickMarker.transform.localScale = Vector3.MoveTowards(destClickMarker.transform.localScale, Vector3.zero, 2.05f * 2.0f * Time.unscaledDeltaTime);
            // Path markers vanish at once because markerCount drops to 0; the shrinking
            // pathMarkerScale only feeds IsAlive, since the matrices are not rebuilt.
            markerCount = 0;
        }
    }
}
