/*
 * Draws a 32-segment circle of Radius around the local middle point on a LineRenderer, hidden
 * after Start. It also tests whether a point lies within Radius plus a given margin.
 */
using UnityEngine;

public class RadiusDisplay : MonoBehaviour
{
    private void Start()
    {
        this.lineRenderer = base.GetComponent<LineRenderer>();
        // Local-space points make the circle follow the object as it moves.
        this.lineRenderer.useWorldSpace = false;
        this.UpdateRadius();
        this.lineRenderer.enabled = false;
    }

    public void UpdateRadius()
    {
        if (!this.lineRenderer)
        {
            this.lineRenderer = base.GetComponent<LineRenderer>();
        }
        Util.SetCircle(this.lineRenderer, this.middle, this.Radius, 32);
    }

    private void SetupReferences()
    {
        if (!this.b)
        {
            this.b = base.GetComponent<Building>();
        }
        if (!this.lineRenderer)
        {
            this.lineRenderer = base.GetComponent<LineRenderer>();
        }
    }

    private void OnSelectionChanged()
    {
        this.SetupReferences();
        GameUI.inst.GetBuildingSelected();
    }

    internal bool InRadius(Vector3 pos, float r)
    {
        float num = Vector3.Distance(base.transform.position + this.middle, pos);
        // Uses full 3D distance, so Radius 5 and r 1 accept points under 6 units from the middle.
        return num < r + this.Radius;
    }

    private LineRenderer lineRenderer;

    private Building b;

    public Vector3 middle = new Vector3(0.5f, 0.25f, 0.5f);

    public float Radius = 5f;
}
