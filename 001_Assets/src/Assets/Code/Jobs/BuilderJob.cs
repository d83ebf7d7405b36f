/*
 * Drives a worker who supplies a construction site, as a state machine run once per update. While
 * searching, every 3 seconds it asks the site what is still missing, claims some of that from the
 * nearest provider, and promises it to the site. It then walks to the provider, picks up what it
 * claimed, carries it to the site and hands it over. It loops until the site has enough, then
 * every 5 seconds rechecks whether anything is still needed. Claims and promises are taken and
 * released in pairs, including when the worker quits, and a static list tracks the current
 * builders.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code.Jobs
{
	class BuilderJob : Job
	{
		enum Status
		{
			Searching,
			GoingToResource,
			TakingToDropoff,
			Building
		}

		FreeResourceType seekingType;

		Assets.Code.Interface.IResourceProvider resourceProvider;

		/// <summary>
		/// Units granted by the provider for the current trip; may be fewer than requested.
		/// </summary>
		int claimed;

		Vector3 dropoffPosition;

		Status status;

		/// <summary>
		/// Built on a shared static frame counter with 45 as its step; its Trigger paces how often
		/// move orders are re-issued.
		/// </summary>
		FrameUpdater posUpdate;

		/// <summary>
		/// Set after a state change so the next update issues a move order without waiting for
		/// posUpdate.
		/// </summary>
		bool forceUpdate;

		Timer searchUpdate = new Timer(3f);
		Timer finalCheckUpdate = new Timer(5f);

		public static List<Villager> builders = new List<Villager>();

		public BuilderJob(IEmployer e) : base (e)
		{
			posUpdate = new FrameUpdater(ref frameID, 45);
		}

		public override void OnEmployeeAssigned()
		{
			status = Status.Searching;

			// Expiring the timer makes the first search run on the next update instead of after 3
			// seconds.
			searchUpdate.ForceExpire();

			builders.Add(Employee);
		}

		static int frameID = 0;

		public override void UpdateWithEmployee(float dt)
		{
			base.UpdateWithEmployee(dt);

			posUpdate.Update();

			switch (status)
			{
				case Status.Searching:

					if (searchUpdate.Update(dt))
					{
						// The employer is taken to be a component on the same object as the
						// Building under construction.
						var b = (Building)((MonoBehaviour)employer).GetComponent<Building>();

						var needed = b.ResourcesNeededToFinishConstruction();

						int resourceNeeded = 0;

						// The loop keeps overwriting, so the need with the highest enum index
						// wins; gold is never fetched.
						for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
						{
							var type = (FreeResourceType)i;

							if (needed.Get(type) > 0 && type != FreeResourceType.Gold)
							{
								seekingType = type;
								resourceNeeded = needed.Get(type);
							}
						}

						if (resourceNeeded > 0)
						{
							resourceProvider = FreeResourceManager.inst.FindClosestResourceProviderFor(seekingType, Employee.pos, Employee.landMass);

							if (resourceProvider != null)
							{
								// Requests no more than one load: needing 10 with a carry capacity
								// of 4 requests 4, and the provider may grant fewer.
								int amount = Mathf.Min(resourceNeeded, Employee.GetCarryCapacity(seekingType));
								
								claimed = resourceProvider.MakeClaim(seekingType, amount, Employee);

								if (claimed > 0)
								{
									// The promise is only made when the claim succeeded; a zero
									// claim drops the provider and the search retries after the
									// next timer expiry.
									b.PromiseResources(seekingType, claimed, Employee);
									
									status = Status.GoingToResource;
								}
								else
								{
									resourceProvider = null;
								}
							}
						}
						else
						{
							// Nothing is missing, so the builder goes straight to building.
							status = Status.Building;
						}
					}

					break;

				case Status.GoingToResource:

					// The Equals(null) test also catches a provider that reports itself equal to
					// null, as a destroyed Unity object does; the promise is dropped and the
					// search starts again.
					if (resourceProvider == null || resourceProvider.Equals(null))
					{
						var b = (Building)((MonoBehaviour)employer).GetComponent<Building>();
						
						b.EndPromise(Employee);

						status = Status.Searching;
					}
					else
					{
						if (Vector3.Distance(Employee.pos, resourceProvider.Position(seekingType)) < 0.1f)
						{
							// Picks up one unit per claimed amount; only the first pickup passes
							// true.
							for (int i = 0; i < claimed; i++)
							{
								var r = resourceProvider.ProvideResource(seekingType);

								Employee.PickupResource(r, i == 0);
							}

							// The claim is released only after the resources were taken, so other
							// workers cannot take them first.
							resourceProvider.ReleaseClaim(seekingType, Employee);

							resourceProvider = null;
							
							status = Status.TakingToDropoff;
							
							// Forces an immediate move order toward the site instead of waiting up
							// to one posUpdate period.
							forceUpdate = true;
						}
						else
						{
							if (posUpdate.Trigger() || forceUpdate)
							{
								forceUpdate = false;
								Employee.MoveToDeferred(resourceProvider.Position(seekingType));
							}
						}
					}
					break;

				case Status.TakingToDropoff:

					var b2 = (Building)((MonoBehaviour)employer).GetComponent<Building>();

					// dropoffPosition is refreshed only when a move order is issued below, so
					// arrival is measured against the last issued target.
					if (Vector3.Distance(Employee.pos, dropoffPosition) < 0.1f)
					{
						b2.AddBuildResource(Employee.GetCarriedResourceAmount());

						Employee.DestroyHeldResources();

						// Ends the promise only after the carried amount was added, so the site's
						// count stays consistent.
						b2.EndPromise(Employee);

						if (b2.HasEnoughToBuild())
						{
							status = Status.Building;
						}
						else
						{
							// Not enough yet, so the next search runs immediately instead of after
							// 3 seconds.
							searchUpdate.ForceExpire();

							status = Status.Searching;
						}
					}
					else
					{
						if (posUpdate.Trigger() || forceUpdate)
						{
							forceUpdate = false;
							
							dropoffPosition = b2.GetPositionForPerson(Employee);
							
							Employee.MoveToDeferred(dropoffPosition);
						}
					}
					break;

				case Status.Building:
					
					if (finalCheckUpdate.Update(dt))
					{
						var b3 = (Building)((MonoBehaviour)employer).GetComponent<Building>();

						var needed = b3.ResourcesNeededToFinishConstruction();

						bool stillNeeded = false;

						for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
						{
							// Unlike the search, this check includes gold, so a gold need alone
							// sends the builder back to searching.
							if (needed.Get((FreeResourceType)i) > 0)
							{
								stillNeeded = true;
							}
						}

						if (stillNeeded)
						{
							status = Status.Searching;
						}
					}

					break;
			}
		}

		public override void OnEmployeeQuit()
		{
			base.OnEmployeeQuit();

			// The worker drops carried resources and the site promise is ended before any claim is
			// released.
			Employee.DropResources();

			var b = (Building)((MonoBehaviour)employer).GetComponent<Building>();

			b.EndPromise(Employee);

			if (resourceProvider != null)
			{
				resourceProvider.ReleaseClaim(seekingType, Employee);
				resourceProvider = null;
			}

			// Keeps the static list limited to active builders.
			builders.Remove(Employee);
		}

		[System.Serializable]
		public class BuilderJobSaveData : JobSaveData<BuilderJob, BuilderJobSaveData>
		{
			bool hasResource;
			int claimed;
			FreeResourceType claimedType;

			public override BuilderJobSaveData Pack(BuilderJob j)
			{
				// Only a trip in progress toward the site is stored; any other status is not
				// written.
				hasResource = j.status == Status.TakingToDropoff;
				claimed = j.claimed;
				claimedType = j.seekingType;

				return base.Pack(j);
			}

			public override BuilderJob Unpack(BuilderJob j)
			{
				base.Unpack(j);

				// Restores the carrying trip and the promise made to the site, forcing a move
				// order on the first update after loading.
				if (j.Employee != null && hasResource)
				{
					j.forceUpdate = true;
				
					j.status = BuilderJob.Status.TakingToDropoff;
				
					j.claimed = claimed;
					j.seekingType = claimedType;

					var b = (Building)((MonoBehaviour)j.employer).GetComponent<Building>();
				
					b.PromiseResources(claimedType, j.claimed, j.Employee);
				}

				return j;
			}
		}
	}
}
