/*
 * A HUD element that scales in while any merchant ship is Waiting, then slides from its start
 * position to endPos. Clicking it cycles the camera through merchant ships. Animation runs on
 * unscaled time, so the game's time scale does not change its speed. As an ICamTrackable, it
 * supplies the tracked position chosen by merchantViewIdx.
 */
using UnityEngine;

public class MerchantViewer : MonoBehaviour, ICamTrackable
{
	private void Start()
	{
		MerchantViewer.inst = this;
		this.rectT = base.GetComponent<RectTransform>();
		this.startPos = this.rectT.anchoredPosition;
	}

	/// <summary>
	/// Timers reset only when visibility changes. While visible, the position snaps back to
	/// startPos, and Update moves it again in the same frame.
	/// </summary>
	public void SetVisible(bool v)
	{
		if ((!this.visible && v) || (this.visible && !v))
		{
			this.time = 0f;
			this.moveTime = 0f;
		}
		this.visible = v;
		if (this.visible)
		{
			this.rectT.anchoredPosition = this.startPos;
		}
	}

	private void Update()
	{
		bool v = false;
		for (int i = 0; i < ShipSystem.inst.ships.Count; i++)
		{
			if (ShipSystem.inst.ships.data[i].type == ShipBase.ShipType.Merchant && ShipSystem.inst.ships.data[i].GetComponent<MerchantShip>().status == MerchantShip.Status.Waiting)
			{
				v = true;
				break;
			}
		}
		this.SetVisible(v);
		if (this.visible)
		{
			// With scaleInDuration at 0.5, time reaches 1 after half a second.
			this.time += Time.unscaledDeltaTime / this.scaleInDuration;
		}
		this.time = Mathf.Clamp01(this.time);
		float num = GameUI.inst.scaleInCurve.Evaluate(this.time);
		this.rectT.localScale = new Vector3(num, num, num);
		// Sliding starts once the scale passes 0.95 and lasts one second of unscaled time.
		if (num > 0.95f)
		{
			this.moveTime += Time.unscaledDeltaTime;
			this.moveTime = Mathf.Clamp01(this.moveTime);
			this.rectT.anchoredPosition = Vector3.Lerp(this.startPos, this.endPos, this.moveCurve.Evaluate(this.moveTime));
		}
	}

	public void OnViewClicked()
	{
		// The index is incremented before tracking, so the first click goes to the second
		// merchant. GetDesiredTrackingPos wraps it back to 0 when it runs past the count.
		this.merchantViewIdx++;
		Cam.inst.Track(this);
	}

	/// <summary>
	/// Counts merchants, wraps the index, then finds the merchant at that position; with three
	/// merchants, an index of 3 becomes 0. With no merchants, the keep's position is used.
	/// </summary>
	public Vector3 GetDesiredTrackingPos()
	{
		int num = 0;
		for (int i = 0; i < ShipSystem.inst.ships.Count; i++)
		{
			if (ShipSystem.inst.ships.data[i].type == ShipBase.ShipType.Merchant)
			{
				num++;
			}
		}
		if (this.merchantViewIdx >= num)
		{
			this.merchantViewIdx = 0;
		}
		ShipBase shipBase = null;
		int num2 = 0;
		for (int j = 0; j < ShipSystem.inst.ships.Count; j++)
		{
			if (ShipSystem.inst.ships.data[j].type == ShipBase.ShipType.Merchant)
			{
				if (num2 == this.merchantViewIdx)
				{
					shipBase = ShipSystem.inst.ships.data[j];
					break;
				}
				num2++;
			}
		}
		if (shipBase)
		{
			return shipBase.GetPos();
		}
		return Player.inst.keep.transform.position;
	}

	private RectTransform rectT;

	public static MerchantViewer inst;

	private bool visible;

	private float time;

	private int merchantViewIdx;

	public float scaleInDuration = 0.5f;

	private float moveTime;

	public AnimationCurve moveCurve;

	public Vector3 endPos;

	private Vector3 startPos;
}
