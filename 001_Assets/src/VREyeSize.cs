/*
 * Eases the rig's uniform scale toward a shared static target, which keypad plus and minus change
 * by 5 per second. Each frame it shifts the rig so the headset keeps its horizontal position while
 * the scale changes.
 */
using UnityEngine;

public class VREyeSize : MonoBehaviour
{
	private float _scale;
	public static float StaticScale = 20;

	public float Scale
	{
		get
		{
			return StaticScale;
		}
		set
		{
			StaticScale = value;
		}
	}
	public void SetScaleInstant(float scale)
	{
		Scale = _scale= scale;
		transform.localScale = new Vector3(_scale, _scale, _scale);

    }
	public float inGameStartScale = 2.54f;

	void Start()
	{
		if (Scale == 0)
			Scale = inGameStartScale;
	}

	void Update()
	{
		if(Input.GetKey(KeyCode.KeypadPlus))
			Scale += Time.deltaTime*5;
		if(Input.GetKey(KeyCode.KeypadMinus))
			Scale -= Time.deltaTime*5;
		// Moves at most 25 units per real second, so the easing ignores the game's time scale.
		_scale = Mathf.MoveTowards(_scale, StaticScale, 25f*Time.unscaledDeltaTime);

		var eyePos = VR.EyeTransform.position;
		transform.localScale = new Vector3(_scale, _scale, _scale);
		var offset = (eyePos - VR.EyeTransform.position).xz();
		transform.position += offset;
	}
}
