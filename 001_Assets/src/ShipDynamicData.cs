/*
 * Steers a ship in the XZ plane toward a target with simple physics: acceleration toward the
 * target, side-stepping and pushing off other ships, drag, a push out of blocked water cells, and
 * yaw turning toward the target. A static list of every live instance lets each ship see the
 * others: the constructor adds to it, Release removes one and ResetAll empties it. The owner calls
 * MoveUpdate with a frame time, which writes the transform and reports arrival.
 */
using UnityEngine;

public class ShipDynamicData
{
	public float accel = 2;
	public float drag = 2;
	public float repel = 5;
	public float push = 4;
	public float rotAccel = 1; // turning angular velocity
	public float rotDrag = 6;
	public float arrivalRad = 0.75f; // if dist is squared, then so should this

	public int teamId;

	internal Vector3 Pos;
	internal Vector3 velocity;
	internal Vector3 rotVel;
	internal float repelDist = 2;

	internal Transform shipXform;

	static ArrayExt<ShipDynamicData> ships = new ArrayExt<ShipDynamicData>(100);

	public ShipDynamicData(Transform xform)
	{
		shipXform = xform;
		ShipDynamicData.ships.Add(this);
	}

	public void Release()
	{
		shipXform = null;
		ships.Remove(this);
	}

	public static void ResetAll()
	{
		ShipDynamicData.ships.Clear();
	}

	bool GetClosestPointToBlockedCell(Vector3 pos, ref Vector3 outPos)
	{
		// Scans the 3x3 cells around pos, and for each cell that blocks water for this team,
		// clamping pos into the cell's unit square gives that cell's nearest point. The closest
		// such point is written out, and false means none of the nine cells block.
		Cell c = World.inst.GetCellDataClamped(pos);
		int minx = c.x - 1;
		int minz = c.z - 1;
		int maxx = c.x + 1;
		int maxz = c.z + 1;
		float mindist = float.MaxValue;
		for (int x = minx; x <= maxx; ++x)
		{
			for (int z = minz; z <= maxz; ++z)
			{
				c = World.inst.GetCellDataClamped(x, z);
				bool blocksWater = World.GetBlocksWaterPath(c, teamId);
				if (blocksWater)
				{
					Vector3 result = pos;
					result.x = Mathff.Clamp(result.x, c.x, c.x + 1);
					result.z = Mathff.Clamp(result.z, c.z, c.z + 1);
					float dist = Mathff.DistSqrdXZ(result, pos);
					if (dist < mindist)
					{
						mindist = dist;
						outPos = result;
					}
				}
			}
		}
		if (mindist == float.MaxValue)
		{
			return false;
		}
		return true;
	}


	internal bool ArrivedAt(Vector3 targetPos)
	{
		float dist = Mathff.DistSqrdXZ(targetPos, Pos);
		// Squared distances are compared, so the radius is squared too, and 0.75 gives 0.5625.
		if (dist < arrivalRad * arrivalRad)
		{
			return true;
		}
		return false;
	}

	internal bool MoveUpdate(float timeStep, Vector3 targetPos)
	{
		float maxAnticipationTime = .5f;

		float step = 1 / 30.0F; // in seconds
		float time = Mathf.Clamp(0, timeStep, maxAnticipationTime);
		// Runs in sub-steps of at most 1/30 s, so a 0.05 s frame becomes steps of about 0.0333 and
		// 0.0167 s.
		while (time > 0)
		{
			float dt = Mathf.Min(time, step);
			time -= dt;


			Vector3 dirTowardTarget = new Vector3(targetPos.x - Pos.x, 0, targetPos.z - Pos.z).normalized;
			Vector3 accelerationVec = dirTowardTarget * accel;

			float repelDistSqrd = repelDist * repelDist;
			float pushDistSqrd = maxAnticipationTime * maxAnticipationTime;

			for (int i = 0; i < ships.Count; ++i)
			{
				var ship = ships.data[i];
				if (ship == this)
				{
					continue;
				}
				// The other ship is taken at where it will be 0.3 s ahead at its current velocity.
				float otherX = ship.Pos.x + (ship.velocity.x) * 0.3f;
				float otherZ = ship.Pos.z + (ship.velocity.z) * 0.3f;

				Vector3 dirAwayFromObstacle = new Vector3((otherX - Pos.x), 0, (otherZ - Pos.z));
				float distSqrd = Mathff.MagnitudeSqrdXZ(dirAwayFromObstacle);
				if (distSqrd < 0.0001f)
				{
					continue;
				}
				// A ship beyond both the repel radius and the 0.5 push radius adds nothing; here
				// maxAnticipationTime serves as a distance.
				if (distSqrd > repelDistSqrd && distSqrd > pushDistSqrd)
				{
					continue;
				}
				float dist = Mathf.Sqrt(distSqrd);
				dirAwayFromObstacle.x /= dist;
				dirAwayFromObstacle.y /= dist;
				dirAwayFromObstacle.z /= dist;
				// The side-step fades linearly from full at zero distance to none at repelDist and
				// is scaled by how far the other ship lies ahead along the target direction, so
				// ships behind give none. When the other ship is dead ahead, perp is zero and a
				// fixed left-hand perpendicular is used instead.
				float ramp = Mathff.Clamp01((repelDist - dist) / repelDist);
				float dunot = Vector3.Dot(dirTowardTarget, dirAwayFromObstacle);
				ramp *= Mathff.Clamp01(dunot);
				Vector3 perp = new Vector3(dirTowardTarget.x - dirAwayFromObstacle.x * dunot, 0, dirTowardTarget.z - dirAwayFromObstacle.z * dunot);
				float perpmag = Mathff.MagnitudeXZ(perp);
				if (perpmag < 0.001f)
				{
					perp = new Vector3(-dirTowardTarget.z, 0, dirTowardTarget.x);
				}
				else
				{
					perp.Normalize();
				}
				accelerationVec += perp * repel * ramp;

				float ramp2 = Mathff.Clamp01((maxAnticipationTime - dist) / maxAnticipationTime);
				accelerationVec += -dirAwayFromObstacle * ramp2 * push;
				
				Vector3 ourToTarget = new Vector3(ship.Pos.x - Pos.x, 0, ship.Pos.z - Pos.z);
				ourToTarget.Normalize();
				Vector3 dirToVel = dirTowardTarget * Vector3.Dot(dirTowardTarget, velocity);
				float doot = Vector3.Dot(dirToVel, ourToTarget);
				// When our speed toward the target points at the other ship, a strong braking term
				// opposes that motion and the whole velocity.
				if (doot > 0.2f)
				{
					Vector3 veago = ourToTarget * Vector3.Dot(dirToVel, ourToTarget);
					accelerationVec += -veago * 2 * 10 * ramp;
					accelerationVec += -velocity * 2 * 10 * ramp;
				}
			}

			accelerationVec = Vector3.ClampMagnitude(accelerationVec, 100);

			Pos.x += velocity.x * dt;
			Pos.z += velocity.z * dt;

			Vector3 outPos = new Vector3(0, 0, 0);
			if (GetClosestPointToBlockedCell(Pos, ref outPos))
			{
				float distanceFromPointToPos = Mathff.DistXZ(outPos, Pos);
				if (distanceFromPointToPos < 0.25f)
				{
					// Keeps the ship at least 0.25 from the nearest blocked point.
					Pos = (Pos - outPos).normalized * 0.25f + outPos;
				}
			}

			Vector3 currentForwardDir = shipXform.forward;
			// Thrust applies only while the ship faces within 90 degrees of the target, but drag
			// still acts, so a ship turning around slows down.
			float dt2 = dt * (Vector3.Dot(dirTowardTarget, currentForwardDir) > 0 ? 1 : 0);
			velocity.x += accelerationVec.x * dt2;
			velocity.z += accelerationVec.z * dt2;

			float dragt = drag * dt;
			// With drag 2 and a 1/30 s step, velocity loses about 6.7% per step.
			velocity.x += -velocity.x * dragt;
			velocity.z += -velocity.z * dragt;

			Mathff.ToAngleAxis(
				currentForwardDir.xz().normalized,
				dirTowardTarget,
				out float angle,
				out Vector3 axis);
			Vector3 rotAccelerationVec = axis * angle * rotAccel;
			// Only the y component is kept, so the ship only yaws.
			rotAccelerationVec.x = 0;
			rotAccelerationVec.z = 0;
			rotAccelerationVec += (-rotVel) * rotDrag;

			shipXform.rotation = Kmtcs.IntegrateRotation(shipXform.rotation, ref rotVel, rotAccelerationVec, dt);
		}
		shipXform.position = Pos;

		if (ArrivedAt(targetPos))
		{
			return true;
		}

		return false;
	}
}
