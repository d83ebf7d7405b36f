/*
 * Moves an object under constant gravity, with time scaled by the player's time scale and scaleT,
 * and destroys it once it falls below y = -1.
 */
using UnityEngine;

public class Torch : MonoBehaviour 
{
	public float scaleT = 1f;
	public Vector3 velocity = Vector3.zero;
	public Vector3 gravity = new Vector3(0, -1, 0);

	void Start () 
	{
		GetComponentInChildren<ParticleSystem>().Play();
	}
	
	void Update () 
	{
		float t = Time.deltaTime * Player.inst.timeScale * scaleT;
		velocity += gravity * t;
		transform.position += velocity * t;

		if (transform.position.y < -1f)
		{
			Destroy(this.gameObject);
		}

	}
}
