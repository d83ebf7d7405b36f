/*
 * Shows a raid indicator while RaiderSystem reports a raid. Each frame it sets visibility and
 * starts or stops the raid music. It also scales the element in over scaleInDuration seconds of
 * unscaled time along the shared scaleInCurve. Once the scale passes 0.95, it slides the element
 * from its starting position to endPos over one second, and two buttons step the tracked raider
 * and point the camera at it.
 */
using UnityEngine;

public class DangerViewer : MonoBehaviour
{
  private RectTransform rectT;
  public static DangerViewer inst;
  private bool visible;
  private float time;
  private float moveTime;
  public AnimationCurve moveCurve;

  public float scaleInDuration = 0.5f;
  public Vector3 endPos;
  private Vector3 startPos;

  void Start()
  {
    inst = this;
    rectT = GetComponent<RectTransform>();

    startPos = rectT.anchoredPosition;
  }

  public void SetVisible(bool v)
  {
    // The timers restart only when visibility changes, so calling this every frame from Update
    // does not interrupt the animation.
    if ((!visible && v) || (visible && !v))
    {
      time = 0.0f;
      moveTime = 0.0f;
    }
    visible = v;
    if (visible)
    {
      // Immediately reset on visible
      rectT.anchoredPosition = startPos;
    }
  }

  private void Update()
  {
    bool inRaid = RaiderSystem.inst.IsRaidInProgress();
    SetVisible(inRaid);

    if (inRaid)
    {
      MusicSystem.inst.StartVikingMusic();
    }
    else
    {
      MusicSystem.inst.StopVikingMusic();
    }

    if (visible)
    {
      // E.g. with scaleInDuration 0.5, time reaches 1 after half a second. When hidden, SetVisible
      // has already reset time to 0, so the scale stays at the curve's value at 0.
      time += Time.unscaledDeltaTime / scaleInDuration;
    }
    time = Mathf.Clamp01(time);
    float v = GameUI.inst.scaleInCurve.Evaluate(time);
    rectT.localScale = new Vector3(v, v, v);

    // SetVisible puts the element back at startPos on every visible frame, so the slide position
    // is re-applied here each frame from moveTime.
    if (v > 0.95f)
    {
      moveTime += Time.unscaledDeltaTime;
      moveTime = Mathf.Clamp01(moveTime);
      rectT.anchoredPosition = Vector3.Lerp(startPos, endPos, moveCurve.Evaluate(moveTime));
    }
  }

  public void OnViewNextClicked()
  {
    RaiderSystem.inst.TrackNext();
    Cam.inst.Track(RaiderSystem.inst);
  }

  public void OnViewPrevClicked()
  {
    RaiderSystem.inst.TrackPrev();
    Cam.inst.Track(RaiderSystem.inst);
  }
}
