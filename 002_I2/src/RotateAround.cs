using UnityEngine;

public class RotateAround : MonoBehaviour {

    public Transform Target;
    protected Vector3 m_TargetPosition;
    public float Speed = 1;

    // Use this for initialization
    void Start () {
        // Read once, so later movement of Target is not followed.
        m_TargetPosition = Target.position;
	}
	
	// Update is called once per frame
	void Update () {
        // Speed is in degrees per second about the world up axis.
        transform.RotateAround(m_TargetPosition, Vector3.up, Time.deltaTime * Speed);
	}
}
