using UnityEngine;

public class ArrowHailEffect : MonoBehaviour {
	public ParticleSystem ps = null;
	ParticleSystem.Particle[] particles = null;
	Transform xform = null;
	float emitSoundTracking = 0f;
	float targetDist = 0f;
	float emitSound = 0f;

	private void Start() {
		ps.Stop();
		particles = new ParticleSystem.Particle[ps.main.maxParticles];
		xform = transform;
	}

	private void Update() {

	}

	/// <summary>
	/// Aims at a moving target by leading it once: solve the speed for the current position, shift
	/// the target by velocity times flight time, then solve again. Returns the estimated flight
	/// time in seconds.
	/// </summary>
	public float SetTarget(Vector3 target, Vector3 targetVel) {
		// Aims 1.5 units above the target's base.
		target += new Vector3(0f,1.5f,0f);
		targetDist = Mathf.Sqrt(Mathff.Sqr(target.x - xform.position.x) + Mathff.Sqr(target.z-xform.position.z));
		float thetaSetting = transform.rotation.eulerAngles.x;
		float v_init = CalcInitVel(targetDist, transform.position.y, thetaSetting, Mathf.Abs(Physics.gravity.y * ps.main.gravityModifierMultiplier));

		// Shift the target based on its estimated time to reach (intended target's velocity is constant
		// NOT ONLY THIS, BUT THE V_INIT CALCULATION BRINGS IT CLOSER TO CONVERGENCE TOO!
		float estTime = targetDist / (v_init * Mathf.Cos(thetaSetting * Mathf.Deg2Rad));//Time to reach static target
		Vector3 intended = target + targetVel * estTime;

		targetDist = Mathf.Sqrt(Mathff.Sqr(intended.x - xform.position.x) + Mathff.Sqr(intended.z-xform.position.z));
		v_init = CalcInitVel(targetDist, transform.position.y, thetaSetting, Mathf.Abs(Physics.gravity.y * ps.main.gravityModifierMultiplier));

		// Yaw comes from the unshifted target, while the speed uses the led distance.
		float yRotRad = Mathf.Atan2( target.x - xform.position.x, target.z - xform.position.z);
		// Pitch is always forced to -45 here, whatever thetaSetting was read above.
		transform.rotation = Quaternion.Euler(-45,yRotRad * Mathf.Rad2Deg,0f);

		// Shift the target based on its estimated time to reach (intended target's velocity is constant)
		estTime = targetDist / (v_init * Mathf.Cos(thetaSetting * Mathf.Deg2Rad));
		return estTime;
	}


	/// <summary>
	/// Launch speed needed to cover horizontal distance X from height Y at the given angle under
	/// the given gravity. The angle is given in degrees and converted to radians for Cos and Tan.
	/// </summary>
	static float CalcInitVel( float targetDist, float yDelta, float launchAngle, float gravity) {
		// Using the lifted equations and algebra
		float X = targetDist;
		float Y = yDelta;
		float theta = launchAngle * Mathf.Deg2Rad;

		float velx = X * Mathf.Sqrt(gravity) * (1f/ Mathf.Cos(theta));
		// Abs keeps the square root defined when the sum goes negative.
		float vely = Mathf.Sqrt(Mathf.Abs(2 * X * Mathf.Abs(Mathf.Tan(theta)) + 2 * Y));
		return Mathf.Abs(velx/vely);
	}

	public void SetEmissionRate(float r) {
		ps.emissionRate = r;
	}

	private void LateUpdate() {
		// Recomputes the launch speed every frame from the last targetDist, so the particles
		// follow the current rotation and height.
		float v_init = CalcInitVel(targetDist, transform.position.y, transform.rotation.eulerAngles.x, Mathf.Abs(Physics.gravity.y * ps.main.gravityModifierMultiplier));
		var sy = ps.main;
		sy.startSpeed = new ParticleSystem.MinMaxCurve(v_init);
		if(ps.IsAlive() && ps.isEmitting) {
			emitSound -= Time.deltaTime;
			if(emitSound <= 0f) {
				// One shoot sound per emitted arrow: at 4 per second the next sound comes after
				// 0.25 s.
				emitSound = 1f / ps.emission.rateOverTime.constant;
				SfxSystem.inst.PlayFromBank("arrowshoot",transform.position);
			}
		}
	}
}
