using Assets.Code.Jobs;
using System.Collections.Generic;
using UnityEngine;


public class JobSystem : MonoBehaviour
{
	public static JobSystem inst;
	// problem with locks is with the user able to change priorities,
	// removing an entry in the jobs list when we are iterating it freezes
	// the game.
	private bool lockRemoval = false;

	// first index is the continent, and the second is the job category index
	public ArrayExt<ArrayExt<List<Job>>> jobs = new ArrayExt<ArrayExt<List<Job>>>(5);//Hardcode for 5 continents
	// this just defers the deletion to after the job update loops
	private List<Job> deferredRemoval = new List<Job>();
	/// <summary>
	/// Kicking workers off lower-priority jobs only happens when this 0.1 second timer fires, so at
	/// most one worker per land mass is moved each tick.
	/// </summary>
	private Timer assignmentTimer = new Timer(.1f);
	
	public Job AddNewJob(IEmployer owner)
	{
		Job j = new Job(owner);
		AddNewJob(j);
		return j;
	}
	
	/**
	 * @brief add a job to our job list
	 */
	public void AddNewJob(Job j)
	{
		j.categoryTypeCache = j.employer.GetJobCategory();
		int loc = j.employer.LandMass();
		ArrayExt<List<Job>> jByLoc = jobs.data[loc];
		// The category is read from the employer a second time rather than from the cache set just
		// above.
		jByLoc.data[(int)(j.employer.GetJobCategory())].Add(j);
	}

	/**
	 * @brief add a job to our job list, faster when you know the category
	 */
	public void AddNewJob(Job j, JobCategory jobCategory)
	{
		j.categoryTypeCache = jobCategory;
		int continent = j.employer.LandMass();
		ArrayExt<List<Job>> jByLoc = jobs.data[continent];
		jByLoc.data[(int)jobCategory].Add(j);
	}

	/// <summary>
	/// A job already removed has a null employer, so a second removal returns early without
	/// touching the lists.
	/// </summary>
	public void RemoveJob(Job job, bool updatePlacement = true)
	{
		if (job.employer == null)
		{
			return;
		}

		int continent = job.employer.LandMass();
		int jobCategory = (int)job.categoryTypeCache;

		if (job.Employee)
		{
			job.Employee.QuitJob(updatePlacement);
		}
		job.OnJobRemoved();
		job.Employee = null;
		job.employer = null;
		// This Remove call shifts the list, so it must not run while a job list is being iterated;
		// during Update use RemoveJobDeferred.
		jobs.data[continent].data[jobCategory].Remove(job);
	}

	public void RemoveJobDeferred(Job job)
	{
		deferredRemoval.Add(job);
	}
	
	/**
	 * @brief remove all jobs from our jobsystem
	 */
	public void ClearAllJobs()
	{
		for (int i = 0; i < jobs.Count; i++)
		{
			// The 32 here must match the number of category lists that InitJobList creates for
			// each land mass.
			for (int k = 0; k < 32; k++)
			{
				List<Job> jbs = jobs.data[i].data[k];
				for (int j = 0; j < jbs.Count; j++)
				{
					Job job = jbs[j];
					if (job.Employee)
					{
						job.Employee.QuitJob(false);
					}
					job.OnJobRemoved();
					job.Employee = null;
				}

				jbs.Clear();
			}
		}

		deferredRemoval.Clear();
	}

	private void Start()
	{
		inst = this;
	}
	
	public void InitJobList()
	{
		// This rebuilds every list and drops any jobs that were already added, so it must run
		// before jobs are registered.
		jobs = new ArrayExt<ArrayExt<List<Job>>>(World.inst.NumLandMasses);
		for (int i = 0; i < World.inst.NumLandMasses; i++)
		{
			jobs.Add(new ArrayExt<List<Job>>(32));
			for (int k = 0; k < 32; k++)
			{
				jobs.data[i].Add(new List<Job>(100));//fairly arbitrary amount just to avoid resizing for a long time
			}
		}
	}

	private void Update()
	{
		if (Player.inst.JobPriorityOrder == null)
			return;

		// While raiders or dragons are present, archer and ballista workers are never pulled off
		// to fill other jobs.
		bool raining = RaiderSystem.inst.IsRaidInProgress() || DragonSpawn.inst.currentDragons.Count > 0;
		bool canAssign = assignmentTimer.Update(Time.deltaTime);

		float dt = Time.deltaTime * Player.inst.timeScale;

		{
			lockRemoval = true;
			bool removedPlayerFocusedJob = false;
			
			for (int jobsByContinentI = 0; jobsByContinentI < Player.inst.JobPriorityOrder.Length; jobsByContinentI++)
			{
				bool isPlayerFocusedContinent = jobsByContinentI == Player.inst.FocusedLandMass;
				int firstNoEmployeePriority = -1;
				int[] jobPriorityOrder = Player.inst.GetJobPriorityOrder(jobsByContinentI);
				bool[] jobsEnabled = Player.inst.GetJobEnabledFlags(jobsByContinentI);
				
				//Start at the highest priority and work our way down.
				//-A higher priority job without a worker can KICK a lower priority job worker off. (once none are available)
				for (int i = 0, j = jobPriorityOrder.Length; i < j; i++)
				{
					int k = jobPriorityOrder[i];// k is the one we have to look at
					// The enabled flags are indexed by priority rank, not by category, so they
					// line up with jobPriorityOrder.
					bool jobIsEnabled = jobsEnabled[i];

					List<Job> jobsForThisCategory = jobs.data[jobsByContinentI].data[k];
					for (int j2 = 0, j3 = jobsForThisCategory.Count; j2 < j3; j2++)
					{
						Job job = jobsForThisCategory[j2];
						job.UpdateAlways(dt);
						// we want to track existing hasEmployees, so when we break from this loop we break
						// where we are assigning jobs.
						bool hasEmployee = job.HasEmployee();

						if (hasEmployee)
						{
							job.UpdateWithEmployee(dt);

						}

						if (jobIsEnabled)
						{
							// Assignment attempts stop at the first open job that stays unfilled.
							// Lower priorities then wait, and this rank becomes the target for
							// kicking workers off.
							if (firstNoEmployeePriority == -1)//will only continue this loop until an empty pos is found
							{
								bool hadNoEmployee = !hasEmployee;
								job.UpdateAssignment(dt);

								if (hadNoEmployee && job.HasEmployee() && DecreeUI.inst)
								{
									DecreeUI.inst.UpdateCategoryWithChange((JobCategory)k, true);
								}

								//Another job with a higher priority has no employee
								if (!job.ManualAssignment && job.employer.IsOpen() && !job.HasEmployee() && firstNoEmployeePriority == -1 && job.passesWageReq)
									firstNoEmployeePriority = i;
							}
						}
						else
						{
							// At most one worker in total is removed from disabled jobs in each
							// Update, across all land masses.
							if (!removedPlayerFocusedJob && !job.ManualAssignment && job.HasEmployee())//If they were manually assigned, don't remove, just ignore.
							{
								job.Employee.QuitJob(true);
								removedPlayerFocusedJob = true;
								
								if (isPlayerFocusedContinent && DecreeUI.inst)
								{
									DecreeUI.inst.UpdateCategoryWithChange((JobCategory)k, false);
								}
							}
						}
					}//job
				}//priority order


				///KICKING workers off lower priority jobs
				///so that there are workers for higher priority jobs
				if (canAssign && firstNoEmployeePriority != -1 && World.inst.AvailableWorkersOnLandMass(jobsByContinentI) == 0)
				{
					bool removedWorker = false;
					//Start with lowest priority, loop until higher priority than this one that needs a worker
					for (int i = jobs.data[jobsByContinentI].Count - 1; i > firstNoEmployeePriority; i--)
					{
						//Remove any worker from a job which has a worker (going from the lowest priority)
						//It will end the loops if a worker is found on a job

						var j = jobs.data[jobsByContinentI].data[jobPriorityOrder[i]];

						JobCategory jobCategory = (JobCategory)jobPriorityOrder[i];
						bool isMilitaryTowerJob = jobCategory == JobCategory.Archers || jobCategory == JobCategory.Ballista;
						if (raining && isMilitaryTowerJob)
							continue;
						
						if (j.Count > 0)
						{
							for (int k = j.Count - 1; k >= 0; k--)//We COULD choose the closest to a spot that needs one better
							{
								if (j[k].HasEmployee() && !j[k].ManualAssignment)//Manually assigned workers are left alone
								{
									j[k].Employee.QuitJob(true);
									j[k].Employee = null;

									if (isPlayerFocusedContinent && DecreeUI.inst)
									{
										DecreeUI.inst.UpdateCategoryWithChange((JobCategory)jobPriorityOrder[i], false);
									}
							
									removedWorker = true;
									break;
								}
							}
							if (removedWorker)
								break;//break out of the for
						}
					}
				}
			}//continent

			// The open/closed check runs in a second pass, after all assignments for this frame
			// are finished.
			for (int jobsByContinentI = 0; jobsByContinentI < Player.inst.JobPriorityOrder.Length; jobsByContinentI++)
			{
				int[] jobPriorityOrder = Player.inst.GetJobPriorityOrder(jobsByContinentI);
				for (int i = 0, j = jobPriorityOrder.Length; i < j; i++)
				{
					int jobPriorityOrderIndex = jobPriorityOrder[i];
					List<Job> jobsForThisCategory = jobs.data[jobsByContinentI].data[jobPriorityOrderIndex];
					for (int j2 = 0, j3 = jobsForThisCategory.Count; j2 < j3; j2++)
					{
						Job job = jobsForThisCategory[j2];
						
						// This needs to be it's own iterator, because anything that we need to check
						// for on a persons new state can only be determined after assignment
						// and there aren't any scenarios where a change is needed that does
						// not depend on an assisgnment being made.
						job.UpdateOpenClosed();
					}
				}
			}
			
			lockRemoval = false;
		}

		// Deferred removals run only after the loops end, so the job lists are never changed while
		// they are iterated.
		for (int i = 0, j = deferredRemoval.Count; i < j; i++)
		{
			RemoveJob(deferredRemoval[i]);
		}
		deferredRemoval.Clear();
	}
	
	public void RemoveCellJobs()
	{
		if (Player.inst.JobPriorityOrder == null)
			return;
		List<Job> toRemove = new List<Job>();

		for (int continent = 0; continent < Player.inst.JobPriorityOrder.Length; continent++)
		{
			int[] arr = Player.inst.GetJobPriorityOrder(continent);
			for (int i = 0, j = arr.Length; i < j; i++)
			{
				int jobCategory = arr[i];
				List<Job> j2 = jobs.data[continent].data[jobCategory];
				for (int jz=0;jz< j2.Count; jz++)
				{
					if (j2[jz] is ClearCutterJob)
						toRemove.Add(j2[jz]);
				}
			}
		}
		for (int i = 0; i < toRemove.Count; i++)
		{
			RemoveJob(toRemove[i]);
		}
	}

	[System.Serializable]
	public class JobSystemSaveData : SaveClass<JobSystem, JobSystemSaveData>
	{
		private List<object> cellJobs = new List<object>();


		public override JobSystemSaveData Pack(JobSystem j)
		{
			// iterate every job on every continent
			for (int i = 0; i < World.inst.NumLandMasses; i++)
			{
				for (int c = 0; c < 32; c++)
				{
					List<Job> ji = j.jobs.data[i].data[c];
					for (int k = 0; k < ji.Count; k++)
					{
						Job jk = ji[k];
						if (jk is ClearCutterJob)
						{
							ClearCutterJob cutJob = jk as ClearCutterJob;
							// Cutting jobs with no target cell are not saved and are lost on
							// reload.
							if (cutJob.cellToChop == null)
								continue;
							cellJobs.Add(new ClearCutterJob.ClearCutterJobSaveData().Pack(cutJob));
						}
					}
				}
			}
			return this;
		}

		public override JobSystem Unpack(JobSystem j)
		{
			foreach (var item in cellJobs)
			{
				Job ji = null;
				if (item is ClearCutterJob.ClearCutterJobSaveData)
				{
					ClearCutterJob.ClearCutterJobSaveData cjSaveData = item as ClearCutterJob.ClearCutterJobSaveData;
					// The job is rebuilt on the saved cell. It is always filed as WoodCutting,
					// because AddNewJob stores this category rather than asking the employer.
					ji = (item as ClearCutterJob.ClearCutterJobSaveData).Unpack(new ClearCutterJob(World.inst.GetCellData(cjSaveData.x, cjSaveData.z)));
					JobSystem.inst.AddNewJob(ji, JobCategory.WoodCutting);
				}
			}
			return j;			
		}
	}
	
}
