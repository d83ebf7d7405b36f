using System;
using UnityEngine;

/// <summary>
/// The player's camera. It orbits a tracking point on the ground at distance dist, azimuth theta
/// and elevation phi (degrees), easing each toward its desired value on unscaled time. It can
/// follow an ICamTrackable, be dragged across the ground, rotated, zoomed (also by dragging with
/// the middle button), shaken, and fitted around a set of points.
/// </summary>
public class Cam : MonoBehaviour
{
    [Serializable]
    public class CamSaveData : SaveClass<Cam, CamSaveData>
    {
        public SerializableVector3 trackingPos;
        public float dist, theta, phi;

        public override CamSaveData Pack(Cam c)
        {
            trackingPos = c.desiredTrackingPos;
            dist = c.desiredDist;
            theta = c.desiredTheta;
            phi = c.desiredPhi;
            return this;
        }

        public override Cam Unpack(Cam c)
        {
            c.SetTrackingPos(trackingPos);
            c.SetDist(dist);
            c.theta = c.desiredTheta = theta;
            c.SetPhi(phi);
            return c;
        }
    }

    public static Cam inst;

    public float dist = 30f, desiredDist = 30f;
    public float theta = 45f, desiredTheta = 45f;
    public float phi = 45f, desiredPhi = 45f;
    public float minDist = 5f, maxDist = 80f;
    public float minPhi = 15f, maxPhi = 85f;
    public float easeSpeed = 6f;
    public float zoomDragSpeed = 0.1f;
    /// <summary>
    /// Pixels the mouse must move before a press counts as a drag rather than a click.
    /// </summary>
    public float dragThreshold = 5f;

    Vector3 trackingPos, desiredTrackingPos;
    ICamTrackable tracked;

    bool dragging, dragMoved;
    Vector3 dragStartMouse, dragGroundPoint;
    bool middleMouseZoom = true;
    Vector3 lastMouse;
    Vector3 shake;

    public Vector3 TrackingPos { get { return trackingPos; } }
    public Vector3 DesiredTrackingPos { get { return desiredTrackingPos; } }
    public Vector3 CamPos { get { return transform.position; } }

    void Awake()
    {
        inst = this;
    }

    public void SetTrackingPos(Vector3 pos)
    {
        tracked = null;
        trackingPos = desiredTrackingPos = pos;
    }

    public void SetDesiredTrackingPos(Vector3 pos)
    {
        tracked = null;
        desiredTrackingPos = pos;
    }

    public void Track(ICamTrackable target)
    {
        tracked = target;
    }

    public void SetDist(float d)
    {
        dist = desiredDist = Mathff.Clamp(d, minDist, maxDist);
    }

    public void SetPhi(float p)
    {
        phi = desiredPhi = Mathff.Clamp(p, minPhi, maxPhi);
    }

    public void Rotate(float dTheta, float dPhi)
    {
        desiredTheta += dTheta;
        desiredPhi = Mathff.Clamp(desiredPhi + dPhi, minPhi, maxPhi);
    }

    public void Zoom(float amount)
    {
        desiredDist = Mathff.Clamp(desiredDist - amount, minDist, maxDist);
    }

    public void MoveForward(float amount)
    {
        Vector3 f = GetDirection();
        f.y = 0f;
        SetDesiredTrackingPos(desiredTrackingPos + f.normalized * amount);
    }

    public void MoveRight(float amount)
    {
        Vector3 f = GetDirection();
        SetDesiredTrackingPos(desiredTrackingPos + new Vector3(f.z, 0f, -f.x).normalized * amount);
    }

    public void MiddleMouseZoomEnabled(bool enabled)
    {
        middleMouseZoom = enabled;
    }

    /// <summary>
    /// The way the camera looks.
    /// </summary>
    public Vector3 GetDirection()
    {
        return (trackingPos - transform.position).normalized;
    }

    /// <summary>
    /// Kicks the camera off by the offset; the shake dies down within half a second.
    /// </summary>
    public void Shake(Vector3 offset)
    {
        shake = offset;
    }

    /// <summary>
    /// Starts dragging the ground point under the mouse, which then stays under the mouse while a
    /// button is held.
    /// </summary>
    public void TryStartDrag(Vector3 mousePos)
    {
        if (GroundPoint(mousePos, out dragGroundPoint))
        {
            dragging = true;
            dragMoved = false;
            dragStartMouse = mousePos;
        }
    }

    /// <summary>
    /// True once a drag has moved past the click threshold.
    /// </summary>
    public bool IsDragging()
    {
        return dragging && dragMoved;
    }

    /// <summary>
    /// Aims at the middle of center and the points and zooms out until all are in view.
    /// </summary>
    public void BringIntoView(Vector3 center, ArrayExt<Vector3> points)
    {
        Vector3 min = center, max = center;
        for (int i = 0; i < points.Count; i++)
        {
            Vector3 p = points.data[i];
            min = new Vector3(Mathff.Min(min.x, p.x), 0f, Mathff.Min(min.z, p.z));
            max = new Vector3(Mathff.Max(max.x, p.x), 0f, Mathff.Max(max.z, p.z));
        }
        SetDesiredTrackingPos((min + max) * 0.5f);
        desiredDist = Mathff.Clamp(Mathff.Max(desiredDist, Mathff.DistXZ(min, max) * 1.5f), minDist, maxDist);
    }

    bool GroundPoint(Vector3 mousePos, out Vector3 p)
    {
        Ray ray = Camera.main.ScreenPointToRay(mousePos);
        float d;
        bool hit = new Plane(Vector3.up, Vector3.zero).Raycast(ray, out d);
        p = ray.GetPoint(d);
        return hit;
    }

    void LateUpdate()
    {
        float dt = Time.unscaledDeltaTime;
        Vector3 mouse = Input.mousePosition;
        if (dragging)
        {
            if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1) && !Input.GetMouseButton(2))
            {
                dragging = false;
            }
            else
            {
                dragMoved |= Vector3.Distance(mouse, dragStartMouse) > dragThreshold;
                Vector3 p;
                if (dragMoved && GroundPoint(mouse, out p))
                {
                    // Move the camera so the grabbed point sits under the mouse again.
                    trackingPos += dragGroundPoint - p;
                    SetDesiredTrackingPos(trackingPos);
                    Place();
                }
            }
        }
        if (middleMouseZoom && Input.GetMouseButton(2))
        {
            Zoom((mouse.y - lastMouse.y) * zoomDragSpeed);
        }
        lastMouse = mouse;

        if (tracked != null)
        {
            desiredTrackingPos = tracked.GetDesiredTrackingPos();
        }
        float t = Mathff.Clamp01(dt * easeSpeed);
        trackingPos = Vector3.Lerp(trackingPos, desiredTrackingPos, t);
        dist = Mathff.Lerp(dist, desiredDist, t);
        theta = Mathff.Lerp(theta, desiredTheta, t);
        phi = Mathff.Lerp(phi, desiredPhi, t);
        shake = Vector3.MoveTowards(shake, Vector3.zero, shake.magnitude * dt * 2f + dt);
        Place();
    }

    void Place()
    {
        float p = phi * Mathf.Deg2Rad, th = theta * Mathf.Deg2Rad;
        Vector3 offset = new Vector3(Mathf.Cos(p) * Mathf.Sin(th), Mathf.Sin(p), Mathf.Cos(p) * Mathf.Cos(th)) * dist;
        transform.position = trackingPos + offset + shake * Mathf.Sin(Time.unscaledTime * 60f);
        transform.LookAt(trackingPos, Vector3.up);
    }
}
