/*
 * Bobs the object vertically by sampling the curve over a repeating one-second cycle of unscaled
 * time, offset from the local position captured at Start.
 */
using UnityEngine;

public class PositionAnimator : MonoBehaviour
{
    private void Start()
    {
        this.origPos = base.transform.localPosition;
    }

    private void Update()
    {
        this.t += Time.unscaledDeltaTime;
        if (this.t > 1f)
        {
            this.t = 0f;
        }
        base.transform.localPosition = this.origPos + new Vector3(0f, this.anim.Evaluate(this.t), 0f);
    }

    private Vector3 origPos;

    public AnimationCurve anim;

    private float t;
}
