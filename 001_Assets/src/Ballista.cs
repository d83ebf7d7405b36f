/*
 * Runs a staffed, wage-paid ballista. It sets its ProjectileDefense's time between shots from
 * staffing and skill, and it blocks firing when unmanned or poorly aimed. It turns toward the
 * target's predicted position and animates the arms, strings and bolt through a pull-back/fire
 * cycle. OnInit must record the base attack time before Tick starts overwriting pd.AttackTime.
 */
using Assets;
using Assets.Code;
using UnityEngine;

public class Ballista : WagePayer, IOutputInfo {
	public GameObject flag = null;
	public Transform RotateParent = null;
	public float LongestAttackTime = 6f;

	private enum State {
		PullBack,
		Firing
	}

	public Transform ArmR;
	public Transform ArmL;
	public Transform StringR;
	public Transform StringL;
	public Transform Bolt = null;
	public ProjectileDefense pd = null;
	private float pullbackAngle = 25f;
	public float MinTargetAngleForFiring = 15f;
	public float RotateSpeed = 10f;

	public Building b = null;
	private float fullAttackTime;
	private State state;
	private float pullbackTime;
	private float fireTime;

	private Quaternion rotOffset = Quaternion.Euler(0f, 90f, 0f);

	string IOutputInfo.GetError() {
		if (!CanPayWage()) {
			return I2.Loc.ScriptLocalization.ArcherNoGold;
		}
		if (b.GetWorkerPercent() <= 0f) {
			return I2.Loc.ScriptLocalization.ArcherNotManning;
		}
		return null;
	}

	string IOutputInfo.GetTitle() {
		return I2.Loc.ScriptLocalization.Damage;
	}

	string IOutputInfo.GetNum() {
		float reduce = GetTimeBetweenShots();
		// Damage per shot divided by seconds between shots, times 10 and truncated. With 10 damage
		// and a 2-second interval, this gives 50.
		return ((int)(pd.projectilePrefab.attackDamage / reduce * 10f)).ToString();
	}

	string IOutputInfo.GetExplanation(OutputTileUI tileOutput) {
		string ret = string.Format(I2.Loc.ScriptLocalization.ArcherSoldierSkill, (int)(b.GetAvgSkill() * 100f));
		if(b.GetAvgSkill() > 0.5f) {
			ret += " <color=green>- " + I2.Loc.ScriptLocalization.HighlySkilled + " -</color>";
		}
		ret += System.Environment.NewLine;
		var percent = b.GetWorkerPercent();
		if (percent < 0.999f) {
			ret += I2.Loc.ScriptLocalization.ArcherNeedMoreSoldiers + System.Environment.NewLine;
		}
		if (percent > 0f) {
			var wage = GetGoldWage() * PaydaysPerYear();
			ret += string.Format(I2.Loc.ScriptLocalization.Wages,(int)wage) + System.Environment.NewLine;
		}
		return ret;
	}

	string IOutputInfo.GetUnit() {
		return I2.Loc.ScriptLocalization.PerSecond;
	}

	public bool ShowStaffDeficiencyMessage() {
		return true;
	}

	void OnInit() {
		// Saves the prefab's attack time before Tick replaces pd.AttackTime with scaled values.
		fullAttackTime = pd.AttackTime;
		useHazardPay = true;
	}

	private void OnAddJobs(Building b) {
		// Adds jobs until there are enough for full yield.
		while (b.WorkersForFullYield > b.jobs.Count) {
			var job = new Job(b);
			JobSystem.inst.AddNewJob(job, JobCategory.Ballista);
			b.jobs.Add(job);
		}
	}

	private float GetSkillBonusPercent() {
		return .3f * b.GetAvgSkill();
	}

	float GetTimeBetweenShots() {
		// Max skillBonus is 30% less time between shots
		var skillBonus = GetSkillBonusPercent();
		var percent = b.GetWorkerPercent();
		// Interpolates from LongestAttackTime with no workers to the skill-reduced base time with
		// full staff. For example, with a base of 2, a skill of 1 and LongestAttackTime 6, full
		// staff gives 1.4 and half staff gives 3.7.
		var betweenTime = Mathf.Lerp(LongestAttackTime, fullAttackTime * (1f-skillBonus), percent);
		// With no staff the delay becomes float.MaxValue, which also turns GetNum into 0.
		if (percent == 0f) {
			betweenTime = float.MaxValue;
		}
		return betweenTime;
	}

	void OnBuildingPlacement() {
		Material uniMat = World.GetUniMaterialFor(b.LandMass());
		RotateParent.GetComponent<MeshRenderer>().material = uniMat;
		Bolt.GetComponent<MeshRenderer>().material = uniMat;
		StringR.GetComponent<MeshRenderer>().material = uniMat;
		StringL.GetComponent<MeshRenderer>().material = uniMat;
		ArmL.GetComponentInChildren<MeshRenderer>().material = uniMat;
		ArmR.GetComponentInChildren<MeshRenderer>().material = uniMat;
		veteranDecor.GetComponent<MeshRenderer>().material = uniMat;
	}

	void SetRotationY(Transform t, float y) {
		Quaternion r = t.localRotation;
		Vector3 e = r.eulerAngles;
		e.y = y;
		r.eulerAngles = e;
		t.localRotation = r;
	}

	void FireProjectile() {
		// Should only be called when we happen to resume..
		if (state == State.PullBack && pullbackTime >= 0.999f) {
			state = State.Firing;
			pullbackTime = 1f;
			fireTime = 0f;
			SfxSystem.inst.PlayFromBank("BallistaFireBolt", transform.position);
			Bolt.gameObject.SetActive(false);
		}
	}

	public Transform veteranDecor;

	public override void Tick(float dt) {
		// Doubling dt speeds the animation and also affects base.Tick. The turning below uses
		// Time.deltaTime instead, so it is unaffected.
		if (Assets.StreamerEffects.Flag_FasterAttackSpeed){
			dt *= 2f;
		}

		veteranDecor.gameObject.SetActive(b.GetAvgSkill() > .5f);
		
		base.Tick(dt);
		// Staffing counts as zero unless the workers are actually near the building.
		var workerPercent = (float)b.GetWorkerPercent() * (b.AreWorkersNear(b.jobs.Count) ? 1 : 0);
		flag.SetActive(workerPercent > 0f);
		// Returning early leaves the arm animation frozen where it was.
		if (!b.IsBuilt() || workerPercent <= 0f) {
			pd.suppressFiring = true;
			return;
		}
		pd.AttackTime = GetTimeBetweenShots();

		IProjectileHitable target = pd.attackTarget;
		// Equals(null) also catches destroyed Unity objects held behind the interface.
		if (target == null || target.Equals(null)) {
			// If we don't have an attackTarget, use alternate tracking
			target = pd.trackingTarget;
		}
		if (target != null && !target.Equals(null)) {
			var force = RotateParent.position - target.GetPredictedPosition(1f);
			var look = Quaternion.LookRotation(force);
			var dot = Vector3.Dot(force.normalized, RotateParent.forward);

			// Firing is blocked unless the aim is within MinTargetAngleForFiring degrees. At 15
			// degrees, the dot product must be at least about 0.966.
			pd.suppressFiring = dot < Mathf.Cos(Mathf.Deg2Rad * MinTargetAngleForFiring);
			RotateParent.rotation = Quaternion.RotateTowards(RotateParent.rotation, look, Time.deltaTime * RotateSpeed);
		}

		if (state == State.PullBack) {
			// A full pull-back takes one second of dt.
			pullbackTime += dt;
			if (pullbackTime > 1f) {
				pullbackTime = 1f;
			}
			float ease = Mathf.SmoothStep(0f, 1f, pullbackTime);
			SetRotationY(ArmL, Mathf.Lerp(0f, -pullbackAngle, ease));
			SetRotationY(ArmR, Mathf.Lerp(0f, pullbackAngle, ease));
			var xform = Bolt.localPosition;
			xform.z = Mathf.Lerp(-.15f, .15f, ease);
			Bolt.localPosition = xform;
		} else if (state == State.Firing) {
			// Firing runs five times faster, finishing in 0.2 seconds. It then restarts the
			// pull-back with the bolt shown again.
			fireTime += dt * 5f;// 1 velocity
			if (fireTime > 1f) {
				fireTime = 1f;
				state = State.PullBack;
				pullbackTime = 0f;
				SfxSystem.inst.PlayFromBank("BallistaPullBack", transform.position);
				Bolt.gameObject.SetActive(true);
				var xform = Bolt.localPosition;
				xform.z = 0f;
				Bolt.localPosition = xform;
			}
			float ease = Mathf.SmoothStep(0f, 1f, fireTime);
			SetRotationY(ArmL, Mathf.Lerp(-pullbackAngle, 0f, ease));
			SetRotationY(ArmR, Mathf.Lerp(pullbackAngle, 0f, ease));
		}
		UpdateString(StringL, ArmL);
		UpdateString(StringR, ArmR);
	}

	void UpdateString( Transform Xform, Transform arm) {
		var pos1 = Bolt.GetChild(0).transform.position;
		var pos2 = arm.GetChild(0).GetChild(0).transform.position;
		Xform.position = (pos1 + pos2) * .5f;
		Xform.rotation = Quaternion.LookRotation(pos2 - pos1) * rotOffset;
		var localScale = Xform.localScale;
		// Stretches the string mesh in proportion to the distance between the bolt and the arm
		// tip.
		localScale.x = (pos1 - pos2).magnitude * (2f/3f);
		Xform.localScale = localScale;
	}
}
