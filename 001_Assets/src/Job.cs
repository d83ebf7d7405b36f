using Assets.Code.Jobs;
using UnityEngine;

public class Job
{
	public bool ManualAssignment;// If false, the worker will be autoassigned. If assigned by us and this is true, we won't kick them off to reassign.
	public IEmployer employer;
	private Villager employee;
	private bool assigned;
	internal bool paid;// has the employer been paid?
	public JobCategory categoryTypeCache = JobCategory.Undefined;
	internal bool passesWageReq = true;

	public Job(IEmployer e)
	{
		employer = e;
	}

	public Villager Employee
	{
		get { return employee; }
		set
		{
			employee = value;
			assigned = employee != null;
		}
	}

	public bool HasEmployee()
	{
		return assigned;
	}

	public virtual void OnEmployeeAssigned()
	{
	}

	public virtual void OnEmployeeQuit()
	{
	}

	public virtual void OnJobRemoved()
	{
	}

	public void UpdateOpenClosed()
	{
		// A closed employer loses its worker here whatever the manual flag says.
		if (!employer.IsOpen() && assigned)
		{
			employee.QuitJob(true);
			Employee = null;
		}
	}

	public virtual void UpdateAlways(float dt)
	{
	}

	public virtual void UpdateWithEmployee(float dt)
	{
	}

	public void UpdateAssignment(float dt)
	{
		// if you don't pass the wage requirements then there really
		// is no point doing most of this work.
		if (!passesWageReq)
			return;

		// Manually assigned jobs are never filled here, and a job stays unfilled while its
		// employer is closed.
		if (employer.IsOpen() && !ManualAssignment && !assigned)
		{
			Villager bestWorker = null;
			int continent = employer.LandMass();
			
			ArrayExt<Villager> workers = World.inst.GetVillagersForLandMass(continent);
			
			string usedSkill = employer.GetUsedSkill();
			// A named skill picks the idle villager with the highest skill score; with no skill
			// named, the nearest idle villager by XZ distance is chosen.
			if (usedSkill.Length > 0)
			{
				int hash = usedSkill.GetHashCode();

				// Starting at float.MinValue means any idle villager wins the first comparison,
				// even one scoring zero or less on this skill.
				float maxScore = float.MinValue;

				for (int k = 0, j = workers.Count; k < j; k++)//for all villagers
				{
					Villager v = workers.data[k];
					if (v.job != null || v.ArmyUnit != null)//if employed we don't care
						continue;

					float score = v.FindSkill(hash);//for each villager, get their skill level, compare to the best found so far.
					if (score > maxScore && v.ArmyUnit == null)
					{
						maxScore = score;
						bestWorker = v;
					}
				}
			}
			else//Any workers will do then, find closest worker.
			{
				float minDist = float.MaxValue;
				for (int k = 0, j = workers.Count; k < j; k++)//for all villagers
				{
					Villager v = workers.data[k];
					if (v.job != null || v.ArmyUnit != null)//if employed we don't care
						continue;

					float dist = Mathff.DistXZ(v.pos, employer.GetPositionForPerson(v));
					if (dist < minDist)//if closer than the closest so far, set to the new winner
					{
						minDist = dist;
						bestWorker = v;
					}
				}
			}
			// No one is assigned when every villager on the land mass is employed or in an army
			// unit.
			if (bestWorker)
				AssignEmployee(bestWorker);
		}
	}

	public void AssignEmployee(Villager bestWorker)
	{
		// The setter also sets the assigned flag, so HasEmployee is true before the employer hears
		// of the worker.
		Employee = bestWorker;//Done so the ordering here matches setupavailablejobs, largely for logging clarity.
		employee.job = this;
		employer.OnAssigned(employee);
		OnEmployeeAssigned();
		//starting movement, do this last because it can trigger an instantArrival, and could qquit this job, creating all kinds of bugs
		employee.MoveToDeferred(employer.GetPositionForPerson(employee));
	}

	[System.Serializable]
	public class JobSaveData<T, S> : SaveClass<T, S>
				where T : Job
				where S : JobSaveData<T, S>
	{
		[System.Runtime.Serialization.OptionalField(VersionAdded = 2)]
		private bool manual;
		[System.Runtime.Serialization.OptionalField(VersionAdded = 3)]
		private bool paid = false;
		private System.Guid employee = System.Guid.Empty;


		public override S Pack(T obj)
		{
			manual = obj.ManualAssignment;
			paid = obj.paid;
			// A job with no worker keeps Guid.Empty, and Unpack treats that value as having no
			// worker.
			if (obj.employee)
			{
				employee = obj.employee.guid;
			}

			return (S)this;
		}

		public override T Unpack(T obj)
		{
			obj.paid = paid;
			obj.ManualAssignment = manual;
			// A saved worker who can no longer be found leaves the job empty; it is filled again
			// by the usual assignment later.
			if (employee != System.Guid.Empty)
			{
				var empy = Player.inst.GetWorker(employee);
				if (empy != null)
					obj.AssignEmployee(empy);
			}
			return obj;

		}
	}

	[System.Serializable]
	public class GenericJobSaveData : JobSaveData<Job, GenericJobSaveData>
	{
		public override GenericJobSaveData Pack(Job j)
		{
			return base.Pack(j);
		}

		public override Job Unpack(Job j)
		{
			return base.Unpack(j);
		}
	}
}
