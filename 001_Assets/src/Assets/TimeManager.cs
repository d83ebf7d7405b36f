/*
 * Holds the game speed as an index into playSpeeds and applies it to Unity's Time.timeScale, with
 * index 0 as pause. The public setters go through TrySetSpeed, so pressing the current speed again
 * changes nothing and plays no sound. A real change stops any UI sound still playing before it
 * starts its own.
 */
using Assets.Code;
using UnityEngine;

namespace Assets
{
	internal class TimeManager : MonoBehaviour
	{
		internal int speedInUse;
		public static TimeManager inst;
		internal bool skipNextSfx;
		internal int lastSpeedInUse = 1;
		/// <summary>
		/// Indexed by speedInUse: 0 pauses and 1 is normal play.
		/// </summary>
		float[] playSpeeds = new float[] { 0.0f, 0.75f, 1.1f, 2.0f, 10.0f, 15.0f };
		SfxHandle handle = new SfxHandle(null, 1);

		/// <summary>
		/// Gives the speed relative to normal play, e.g. index 3 gives 2.0 / 0.75 ≈ 2.67.
		/// </summary>
		public float GetSpeedUpPercent()
		{
			return playSpeeds[speedInUse] / playSpeeds[1];
		}

		public void ReturnToPlaySpeed()
		{
			if (SpeedControlUI.inst != null)
			{
				SpeedControlUI.inst.SetSpeed(1, true);
			}
		}

		public bool IsPaused()
		{
			return speedInUse == 0;
		}

		void Awake()
		{
			inst = this;
			SetSpeed(1);
		}

		/// <summary>
		/// idx must lie within playSpeeds, so 0 to 5.
		/// </summary>
		internal void SetSpeed(int idx)
		{
			Time.timeScale = playSpeeds[idx];
			if (speedInUse != 0) // don't remember pause as the last speed in use
			{
				lastSpeedInUse = speedInUse;
			}
			speedInUse = idx;
			ClothTimescaleFix.CheckCloth();
		}
		bool TrySetSpeed(int idx)
		{
			if (idx != speedInUse)
			{
				SetSpeed(idx);
				return true;
			}
			return false;
		}

		public void SetPaused()
		{
			if (TrySetSpeed(0))
			{
				if (handle.Active)
					handle.Stop();
				handle = SfxSystem.inst.PlayFromBank("ui_Pause", Camera.main.transform.position);
			}
		}

		public void SetPlay1(bool silent)
		{
			if (TrySetSpeed(1))
			{
				if (handle.Active)
					handle.Stop();
				if (!skipNextSfx)
				{
					// lastSpeedInUse still holds the speed before this change, and a pause is
					// never stored there, so pausing from speed 3 and then pressing play still
					// counts as slowing down.
					if (lastSpeedInUse > speedInUse)
						handle = SfxSystem.inst.PlayFromBank("ui_Time_Speed_Normal", Camera.main.transform.position);
					else
						handle = SfxSystem.inst.PlayFromBank("ui_TimeSpeed_1", Camera.main.transform.position);
				}
			}
			// Cleared whether or not the speed changed, so a skip covers one call only.
			skipNextSfx = false;

		}
		
		public void SetPlay2()
		{
			if (TrySetSpeed(2))
			{
				if (handle.Active)
					handle.Stop();
				handle = SfxSystem.inst.PlayFromBank("ui_Time_Speed_2", Camera.main.transform.position);
			}
		}

		public void SetPlay3()
		{ 
			if (TrySetSpeed(3))
			{
				if (handle.Active)
					handle.Stop();
				handle = SfxSystem.inst.PlayFromBank("ui_Time_Speed_3", Camera.main.transform.position);
			}
		}

		public void SetSuperSpeed()
		{
			if (TrySetSpeed(5))
			{
				if (handle.Active)
					handle.Stop();
				// SFX for super speed
				handle = SfxSystem.inst.PlayFromBank("ui_Time_Speed_3", Camera.main.transform.position);
			}
		}
		
		public void SetPlay4()
		{
			if (TrySetSpeed(4))
			{ 
			}
		}


	}
}
