/*
 * Slides a UI element from its anchored position at Awake toward EndPosition on a smoothstep
 * curve, driven by a track time from 0 to 1. Play sets a direction that Update advances by
 * unscaled frame time divided by Duration, and SetInstant jumps straight to an end. With
 * ControlVisibility, playing forward activates the object and reaching 0 deactivates it.
 */
using UnityEngine;

public class SlideAnim : MonoBehaviour
{
    private Vector3 StartPosition;
    public Vector3 EndPosition;
    public float Duration = 1;
    public float InitTime;
    public bool ControlVisibility;
    private RectTransform rXform;

    public enum PlayMode
    {
        Stopped,
        Forward,
        Reverse
    }
    private PlayMode mode;
    private float TrackTime;

    private void Awake()
    {
        rXform = transform as RectTransform;
        // Captured once, so later layout moves do not change the start point.
        StartPosition = rXform.anchoredPosition;
        TrackTime = InitTime;
        ApplyAtTime(InitTime);
    }

    public void Play(PlayMode newMode)
    {
        mode = newMode;

        if (ControlVisibility && newMode == PlayMode.Forward)
        {
            gameObject.SetActive(true);
        }
    }

    public void SetInstant(PlayMode newState)
    {
        switch (newState)
        {
            case PlayMode.Forward:
                TrackTime = 1;
                break;
            case PlayMode.Reverse:
                TrackTime = 0;
                break;
        }
        ApplyAtTime(TrackTime);
        Update();
    }

    private void Update()
    {
        float dt = Time.unscaledDeltaTime;

        // Advance
        switch (mode)
        {
            case PlayMode.Forward:
                // Duration is the seconds for a full sweep: with Duration 2 and 0.016 s per frame,
                // each frame adds 0.008.
                TrackTime += dt / Duration;
                break;
            case PlayMode.Reverse:
                TrackTime -= dt / Duration;
                break;
            case PlayMode.Stopped:
                break;
        }

        if (mode != PlayMode.Stopped)
        {
            // Clamp
            TrackTime = Mathf.Clamp01(TrackTime);

            // Apply
            ApplyAtTime(TrackTime);

            // Reverse playback that ends at 0 hides the object, and Update then stops running
            // until Play(Forward) reactivates it.
            if (ControlVisibility && TrackTime <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void OnEnable()
    {
        ApplyAtTime(TrackTime);
    }

    private void ApplyAtTime(float T)
    {
        float T1 = Mathf.Clamp01(T);

        float p_t = 0;
        p_t = Mathf.SmoothStep(0, 1, T1);
        rXform.anchoredPosition = Vector3.Lerp(StartPosition, EndPosition, p_t);
    }
}
