/*
 * Ranged attack for an army's general; SetArmy must be called before the first Update, which uses
 * the army without a null check. Each frame it sets the army's attack range to the base range plus
 * the height bonus. It also scales the arrow effect and the damage by how many units are
 * attacking. Every tenth frame, in a slot offset per instance, it picks a target. After a target
 * switch, damage waits for the arrows' travel time, then comes in hitTimer steps while the army
 * stands still.
 */
using UnityEngine;


public class ArcherGeneral : MonoBehaviour {

	/// <summary>
	/// Shared counter that gives each instance a different slot modulo frameSpread, so target
	/// searches are spread across frames.
	/// </summary>
	static int frameID = 0;
	int updateFrame = 0;
	public float damage = 50;

	Timer hitTimer = new Timer(0.25f);
	int frameCount;
	IProjectileHitable attackTarget;
	UnitSystem.Army army;
	int frameSpread = 10;
	float targetSwitchTime = 0;
	public float attackRange = 4;
	public float rangeIncreasePerHeight = 1;
	public int maxHeight = 8;

	public ArrowHailEffect arrowHail;

	// Use this for initialization
	void Start () {
		updateFrame = frameID++;
		updateFrame %= frameSpread;
	}

	public float FullRange(float baseRange)
	{
		return baseRange + ArcherTower.GetHeight(transform.position, maxHeight) * rangeIncreasePerHeight;
	}

	internal void SetArmy (UnitSystem.Army a)
	{
		army = a;
		
	}

	// Update is called once per frame
	void Update () {

		float dt = Time.deltaTime;
		bool switchTarget = false;
		int health = 0;
		army.attackRange = FullRange(attackRange);
		for (int i = 0; i < army.group.units.Count; i++)
		{
			if (army.group.units.data[i].status == UnitSystem.Unit.UnitStatus.Attack)
			{
				health++;
			}
		}

		// Unit count over 16, times the attacking share; e.g. 8 units with 6 attacking gives 0.5 *
		// 0.75 = 0.375. Max(count, 1) avoids dividing by zero for an empty group.
		float healthPercent = (army.group.units.Count/16f) * ((float)health/(float)Mathff.Max(army.group.units.Count, 1));

		if (army.generalStatus != UnitSystem.Army.GeneralStatus.Dying)
		{
			// Emission is 15 at full strength and never below 2 while alive; 0.375 gives about
			// 5.6.
			arrowHail.SetEmissionRate( Mathff.Max( 15*healthPercent, 2));
		}
		else
		{
			arrowHail.SetEmissionRate( 0);
		}

		frameCount++;
		if (frameCount % frameSpread == updateFrame)
		{
			switchTarget = false;

			IProjectileHitable newProjTarget = null;

			// A move target that can be hit overrides the nearest-target search.
			if (army.moveTarget is IProjectileHitable)
			{
				newProjTarget = (IProjectileHitable)army.moveTarget;
			}
			else
			{
				newProjTarget = ProjectileDefense.GetTarget(transform.position, FullRange(attackRange) + 1);
			}

			if (newProjTarget != null)
			{
				// It counts as a switch if there was no target, or the old one compares equal to
				// null as destroyed Unity objects do, or a different target is more than 1.5 units
				// away in XZ. A nearby replacement keeps damage flowing without a new delay.
				if (attackTarget == null
				    || attackTarget.Equals(null)
				    || (newProjTarget != attackTarget && Mathff.DistSqrdXZ(newProjTarget.GetPredictedPosition(0.1f), attackTarget.GetPredictedPosition(0.1f)) > 1.5f * 1.5f))
				{
					switchTarget = true;
				}
			}		

			attackTarget = newProjTarget;
		}

		if (!army.moving
		    && attackTarget != null
		    && !attackTarget.Equals(null)
		    && !attackTarget.IsInvalid()
		    && army.generalStatus != UnitSystem.Army.GeneralStatus.Dying)
		{
			if (!arrowHail.ps.isPlaying)
			{
				arrowHail.ps.Play();
			}

			Vector3 targetPos = attackTarget.GetPredictedPosition(0);
			float travelTime = arrowHail.SetTarget(targetPos,attackTarget.GetVelocity());
			if (switchTarget)
			{
				// On a switch, damage waits out the arrows' flight time.
				targetSwitchTime = travelTime;
			}

			targetSwitchTime -= dt;

			if (targetSwitchTime <= 0
			    && hitTimer.Update(dt)
			    && !attackTarget.IsInvalid())
			{
				float dmg = damage * healthPercent;
				// Damage is per second, so multiplying by the 0.25 s timer step gives the amount
				// per hit, e.g. 50 * 0.375 * 0.25 ≈ 4.7.
				attackTarget.TakeProjectileDamage(dmg * hitTimer.Duration, transform.position, attackTarget.GetPosition() - transform.position);
			}
		}
		else
		{
			if (arrowHail.ps.isPlaying)
			{
				arrowHail.ps.Stop();
			}
		}
	}
}
