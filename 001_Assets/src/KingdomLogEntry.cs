/*
 * A row in the kingdom log with an eye icon that, when clicked, points the camera at the entry's
 * target. The target is either a GameObject, whose position is followed live, or a fixed point.
 * Setting a target shows the eye. FlashColor tints the row's background at half opacity, and
 * Update then fades it out.
 */
using UnityEngine;
using UnityEngine.UI;

public class KingdomLogEntry : MonoBehaviour, ICamTrackable
{
	public Image bgImage;
	public Image eye;
	public Button entryButton;

	[HideInInspector]
	public GameObject goTarget;

	[HideInInspector]
	public Vector3 posTarget;

	[HideInInspector]
	public bool isGoTarget;

    private void Start() {
        entryButton.onClick.AddListener(ClickEye);
        // This replaces any inspector-assigned bgImage with the Image on this object, so
        // FlashColor and Update always tint this row's own background.
        bgImage = GetComponent<Image>();
    }

	private void ClickEye()
	{
		// A hidden eye means no target has been set, so the click is ignored.
		if (!eye.isActiveAndEnabled) {
			return;
		}

        // This pulls the camera in to at most 15 units and never pushes it further out.
        if (Cam.inst.desiredDist > 15f) {
            Cam.inst.desiredDist = 15f;
        }

        Cam.inst.Track(this);
	}

	public bool Visible
	{
		get
		{
			return eye.gameObject.activeInHierarchy;
		}
		set
		{
			eye.gameObject.SetActive(value);
		}
	}

	public void Reset()
	{
		eye.gameObject.SetActive(false);
	}

	public void SetLookTarget(GameObject target)
	{
		isGoTarget = true;
		goTarget = target;
		if (target != null) {
			posTarget = target.transform.position;
		}
		eye.gameObject.SetActive(true);
	}

	public void SetLookTarget(Vector3 target)
	{
		isGoTarget = false;
		posTarget = target;
		eye.gameObject.SetActive(true);
	}

	public Vector3 GetDesiredTrackingPos()
	{
		// The live position is cached, so the entry keeps tracking the last known spot after the
		// target object is destroyed.
		if (isGoTarget && goTarget != null) {
			posTarget = goTarget.transform.position;
			return goTarget.transform.position;
		}
		return posTarget;
	}

	public void FlashColor(Color color)
	{
		color.a = 0.5f;
		this.bgImage.color = color;
	}

	private void Update()
	{
		if (bgImage.color.a > 0)
		{
			Color c = bgImage.color;
			// The alpha drops 0.75 per real second, so a flash starting at 0.5 disappears in about
			// 0.67 s, even while the game is paused.
			c.a = Mathf.MoveTowards(c.a, 0, Time.unscaledDeltaTime*0.75f);
			bgImage.color = c;
		}
	}

}
