/*
 * Stateless single-step integrators for rotation and position, each of which updates the caller's
 * velocity through ref and returns the new orientation or position.
 */
using UnityEngine;

public static class Kmtcs
{
	public static Quaternion IntegrateRotation(Quaternion Rot, ref Vector3 AngVel, Vector3 Torque, float dt) {
		// The angular velocity is packed as a pure quaternion, and q9 = ω·q feeds dq/dt = ½ωq. q9
		// is computed before the torque update, so the rotation step uses the old angular
		// velocity.
		Quaternion q8 = new Quaternion (AngVel.x, AngVel.y, AngVel.z, 0);
		Quaternion q9 = q8 * Rot;
		AngVel.x = AngVel.x + Torque.x * dt;
		AngVel.y = AngVel.y + Torque.y * dt;
		AngVel.z = AngVel.z + Torque.z * dt;
		Quaternion q10 = new Quaternion (Rot.x + 0.5f * dt * q9.x,
       Rot.y + 0.5f * dt * q9.y,
       Rot.z + 0.5f * dt * q9.z,
       Rot.w + 0.5f * dt * q9.w);

		return Mathff.Normalized (q10);
	}

	public static Vector3 IntegratePos(Vector3 Pos, ref Vector3 Velocity, Vector3 Accel, float dt) {
		// Velocity is updated before position (semi-implicit Euler), so the position step already
		// uses the new velocity.
		Velocity = Velocity + Accel * dt;
		Vector3 dp = Velocity * dt;
		return Pos + dp;
	}

	public static Vector3 IntegratePosClamped(Vector3 Pos, ref Vector3 Velocity, Vector3 Accel, float dt, float MaxSpeed) {
		Velocity.x += Accel.x * dt;
		Velocity.y += Accel.y * dt;
		Velocity.z += Accel.z * dt;
		// The clamp is applied after acceleration. For example, with MaxSpeed 5, a velocity of
		// (6,8,0) (length 10) becomes (3,4,0), and the position then advances with the clamped
		// value.
		Velocity = Vector3.ClampMagnitude (Velocity, MaxSpeed);

		return new Vector3 (Pos.x + Velocity.x * dt,
                             Pos.y + Velocity.y * dt,
                             Pos.z + Velocity.z * dt);
	}
}
