/*
 * Keeps a conscripted worker walking toward the employer's spot until the status is set to
 * trained. In the moving status a move order is re-issued every 2 seconds. Trained does nothing,
 * and only the status is saved.
 */
using UnityEngine;

namespace Assets.Code.Jobs
{
	public class ConscriptedJob : Job
	{
		public enum Status
		{
			MovingToBarracks,
			Trained
		}

		public Status status;

		public bool Valid = true;

		/// <summary>
		/// Paces re-issued move orders to one every 2 seconds.
		/// </summary>
		Timer moveUpdate = new Timer(2f);

		public ConscriptedJob(IEmployer e) : base (e)
		{
		}

		public override void OnEmployeeAssigned()
		{
			status = ConscriptedJob.Status.MovingToBarracks;
		}

		public override void OnEmployeeQuit()
		{
		}

		public override void UpdateWithEmployee(float dt)
		{
			base.UpdateWithEmployee(dt);

			var v = Employee;

			switch (status)
			{
				case ConscriptedJob.Status.MovingToBarracks:
					// The timer is fed Time.deltaTime rather than the dt passed in.
					if (moveUpdate.Update(Time.deltaTime))
					{
						v.MoveToDeferred(employer.GetPositionForPerson(v));
					}
					break;
				case ConscriptedJob.Status.Trained:
					break;
			}
		}

		[System.Serializable]
		public class ConscriptedJobSaveData : JobSaveData<ConscriptedJob, ConscriptedJobSaveData>
		{
			/// <summary>
			/// Only the status is stored; the timer restarts after loading.
			/// </summary>
			ConscriptedJob.Status status;

			public override ConscriptedJobSaveData Pack(ConscriptedJob j)
			{
				status = j.status;
				return base.Pack(j);
			}

			public override ConscriptedJob Unpack(ConscriptedJob j)
			{
				base.Unpack(j);

				j.status = status;

				return j;
			}
		}
	}
}
