/*
 * Keeps a two-point LineRenderer and sets its ends. Each setter fetches the renderer itself
 * because it may run before Start.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class VRLineToUI : MonoBehaviour
{
	private LineRenderer renderer;

	// Use this for initialization
	void Start ()
	{
		renderer = GetComponent<LineRenderer>();
	    renderer.positionCount = 2;
	}

	public void SetLine(Vector3 start, Vector3 end)
	{
		if (renderer == null)
			renderer = GetComponent<LineRenderer>();
		renderer.SetPosition(0, start);
		renderer.SetPosition(1, end);
	}

	public void SetStart(Vector3 target)
	{
		if (renderer == null)
			renderer = GetComponent<LineRenderer>();

		renderer.SetPosition(0, target);
	}
	public void SetEnd(Vector3 target)
	{
		if (renderer == null)
			renderer = GetComponent<LineRenderer>();
		renderer.SetPosition(1, target);
	}
}
