using UnityEngine;
using UnityEngine.UI;


public class KCToggleButtonHelper : MonoBehaviour
{
	/** which transform holds the Image to change; defaults to this one*/
	public Transform targetXform;
	public Vector3 downOffset;
	public Sprite downSprite;
	public Color downColor;
	private Sprite upSprite;
	private Color upColor;

	bool lastButtonState;

	void Start()
	{
		if (!targetXform)
		{
			targetXform = transform;
		}

		Toggle t = GetComponent<Toggle>();
		t.onValueChanged.AddListener(ToggleChanged);
		// The up look is taken from the Image as it is at Start, so any later edits to the Image
		// become the up state.
		upSprite = targetXform.GetComponent<Image>().sprite;
		upColor = targetXform.GetComponent<Image>().color;
		// lastButtonState starts false, so a toggle that begins off is skipped here, and the up
		// look is simply the Image as it already is.
		ToggleChanged(t.isOn);

	}

	void ToggleChanged(bool down)
	{
		// Repeated events with an unchanged value are ignored.
		if (down == lastButtonState) return;//We should always be changing states, and this will spam otherwise
		lastButtonState = down;
		Image background = targetXform.GetComponent<Image>();
		if (background != null)
			background.color = down ? downColor : upColor;
		// With no downSprite set, only the colour changes and the up sprite stays.
		if (down && downSprite != null)
		{
			targetXform.GetComponent<Image>().sprite = downSprite;
		}
		else
		{
			targetXform.GetComponent<Image>().sprite = upSprite;
		}

	}
}
