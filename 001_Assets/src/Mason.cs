/*
 * Repairs damaged buildings on its landmass with stone. Once built, Tick searches for the nearest
 * damaged building whenever the scan timer fires and no target is set, and it draws scaffold
 * meshes over the target's footprint on every tick. Stone gatherer jobs deliver through Deposit,
 * which turns two buffered stones into one repair point per call and drops the target when its
 * life reaches the modified maximum. Storage queries report space for stone only while a target
 * exists.
 */
using Assets;
using Assets.Code;
using Assets.Code.Interface;
using Assets.Code.Jobs;
using Assets.Interface;
using UnityEngine;

public class Mason : Tickable, IResourceStorage
{
	int internalStone;

	Building damagedBuilding;

	public Timer damageScanTimer = new Timer(1f);


	public Mesh scaffold;
	public Material scaffoldMaterial;

	Building b;

	public int LandMass()
	{
		return b.GetCell().landMassIdx;
	}

	void IResourceStorage.Deposit(ref ResourceAmount resources)
	{
		if (damagedBuilding)
		{
			// Incoming stone is added to the buffer; the resources argument itself is not reduced.
			internalStone += resources.Get(FreeResourceType.Stone);

			// Only one repair happens per deposit, so depositing 5 stone into an empty buffer
			// repairs once and leaves 3.
			if (internalStone >= 2)
			{
				internalStone -= 2;
				damagedBuilding.Repair(1);
			}

			// Once the target is fully repaired, leftover stone is discarded and the target is
			// cleared so the next scan can choose another building.
			if(damagedBuilding.Life == damagedBuilding.ModifiedMaxLife)
			{
				internalStone = 0;
                SfxSystem.inst.PlayFromBank("MasonRepairComplete", damagedBuilding.Center());
                damagedBuilding = null;
			}
		}
	}
	public ResourceAmount SpaceAvailable()
	{
        ResourceAmount amount = new ResourceAmount();

		// Stone is buffered up to 6, so with internalStone 3 the space is 3; without a target it
		// is 0.
		amount.Set(FreeResourceType.Stone, damagedBuilding ? 6 - internalStone : 0);
		return amount;
	}
	int IResourceStorage.SpaceAvailable(FreeResourceType t)
	{
		return ((IResourceStorage)(this)).SpaceAvailable().Get(t);
	}
	ResourceAmount IResourceStorage.MaxStorage()
	{
		return new ResourceAmount();
	}
	ResourceAmount IResourceStorage.StoredPublicResources()
	{
		return new ResourceAmount();
	}

	bool IResourceStorage.AcceptsType(FreeResourceType t)
	{
		// AcceptsType and StoresTypePublic answer true only for None, so no real resource type is
		// reported as accepted or stored.
		return t == FreeResourceType.None;
	}
	bool IResourceStorage.StoresTypePublic(FreeResourceType t)
	{
		return t == FreeResourceType.None;
	}
	Vector3 IResourceStorage.DropOffLocation(FreeResourceType type)
	{
		if (damagedBuilding)
			return damagedBuilding.Center();
        return b.Center();
	}
	bool IResourceStorage.HasResources(ResourceAmount amount)
	{
		return false;
	}
	void IResourceStorage.RemoveResources(ResourceAmount amount)
	{
	}

	void OnAddJobs(Building b)
    {
        while (b.WorkersForFullYield > b.jobs.Count)
        {
			FreeResourceGathererJob job2 = new FreeResourceGathererJob(b, true);
			job2.initialConstraintType = FreeResourceType.Stone;
			job2.filterPrimary = defaultFilter;
			JobSystem.inst.AddNewJob(job2);
            b.jobs.Add(job2);
        }
    }

	bool defaultFilter(IResourceProvider p, FreeResourceType type)
	{
		return true;
	}

	void OnFinishedLoad()
	{
		Building b = GetComponent<Building>();
		foreach (Job j in b.jobs)
		{
			if (j is FreeResourceGathererJob)
			{
				(j as FreeResourceGathererJob).initialConstraintType = FreeResourceType.Stone;
				(j as FreeResourceGathererJob).filterPrimary = defaultFilter;
			}
		}
	}

	void OnInit()
	{
		b = GetComponent<Building>();

		// A random starting phase spreads the scans of several masons across the timer period.
		damageScanTimer.CurrTime = SRand.Range(0f, damageScanTimer.Duration);
	}
	public override void Tick(float dt)
	{
        base.Tick(dt);
        if (b.IsBuilt())
        {
            if (damageScanTimer.Update(dt) && !damagedBuilding)
            {
                Player p = Player.inst;
                float closestDist = float.MaxValue;
                ArrayExt<Building> buildings = p.GetBuildingListForLandMass(LandMass());
                for (int i = 0; i < buildings.Count; i++)
                {
                    // Picks the damaged building with the smallest squared XZ distance; the search
                    // runs only when no target is already set.
                    if (buildings.data[i].GetDamage() > 0)
                    {
                        float d = Mathff.DistSqrdXZ(b.cachedPos, buildings.data[i].cachedPos);
                        if (d < closestDist)
                        {
                            closestDist = d;
                            damagedBuilding = buildings.data[i];
                        }
                    }
                }
            }

            if (damagedBuilding)
            {
				int minx, minz, maxx, maxz;
				damagedBuilding.GetBoundingFootprint(out minx, out minz, out maxx, out maxz);
				// One scaffold mesh is drawn per footprint cell, centred at x + 0.5, z + 0.5 at
				// ground height.
				for (int x = minx; x <= maxx; x++)
				{
					for (int z = minz; z <= maxz; z++)
					{
						Matrix4x4 mat = Matrix4x4.TRS(new Vector3(x + 0.5f, 0, z + 0.5f), Quaternion.identity, Vector3.one);
						Graphics.DrawMesh(scaffold, mat, scaffoldMaterial, 0);
					}
				}
			}
        }
    }
}
