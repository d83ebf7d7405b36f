using System.Collections.Generic;
using Assets.Code;
using TMPro;
using UnityEngine;

public class Fire : PooledObject, IEmployer
{

	/// <summary>
	/// Saved state of one fire. Pack copies the tile centres the fire covers plus its timers, and
	/// Unpack appends those positions to the fire's fireCells before restoring the timers.
	/// </summary>
	[System.Serializable]
	public class FireSaveData : SaveClass<Fire, FireSaveData>
	{
		public float spreadTime;
		public bool dying;
		public SerializableVector3 pos;
		public float burnTime;
		public float life;
		public SerializableVector3[] firePositions;

		public override FireSaveData Pack( Fire f )
		{
			firePositions = new SerializableVector3[f.fireCells.Count];
			for ( int i = 0; i < f.fireCells.Count; i++ )
			{
				firePositions[i] = (SerializableVector3)f.fireCells[i];
			}

			spreadTime = f.spreadTime;
			dying = f.dying;
			pos = f.cell.Position;
			burnTime = f.burnTime;
			life = f.life;
			return this;
		}

		public override Fire Unpack( Fire f )
		{
			// A save with no firePositions falls back to the single saved cell position, so
			// fireCells still gets one entry.
			if ( firePositions != null )
			{
				for ( int i = 0; i < firePositions.Length; i++ )
				{
					f.fireCells.Add( (Vector3)firePositions[i] );
				}
			}
			else
			{
				f.fireCells.Add( (Vector3)pos );
			}
			f.spreadTime = spreadTime;
			f.dying = dying;
			f.burnTime = burnTime;
			f.life = life;
			return f;
		}
	}

	public float life = 1;
	public Building RubblePrefab;
	public int fightersPerTile = 4;
	/// <summary>
	/// Init overwrites this with fightersPerTile times the number of tiles covered. For example, 4
	/// per tile on a six-tile building gives 24.
	/// </summary>
	private int maxFighters = 5;
	internal List<Job> FireFightingJobs = new List<Job>();

	/// <summary>
	/// Counts only jobs that have an Employee and compares them to maxFighters with equality.
	/// </summary>
	public bool FullOfFighters()
	{
		return ActiveFighters() == maxFighters;
	}

	public int ActiveFighters()
	{
		int count = 0;
		for ( int i = 0; i < FireFightingJobs.Count; i++ )
		{
			if ( FireFightingJobs[i].Employee != null )
			{
				count++;
			}
		}
		return count;
	}

	public MinMax BurnoutTimeRange = new MinMax( 8, 15 );
	private float burnoutTime = 15;
	private float burnTime = 0;
	private float spreadTime = 0;
	private float putOutTimeAtMaxFight = 7;

	private bool dying = false;
	private bool busyRemoved = false;
	private ParticleSystem fireParticles;
	/// <summary>
	/// NaN marks "not read yet", so the particle emission rate is captured once and kept when the
	/// pooled object is initialised again.
	/// </summary>
	private float startingEmissionRate = float.NaN;
	private Cell cell;
	public bool Dying => dying;
	public Cell Cell => cell;
	public float castleChance;
	internal float overrideForestChance;
	internal float overrideCastleChance;
	internal float overrideMeadowChance;
	internal float overrideBuildingChance;

	public float burnMaxVolume = 0.35f;
	private float burnSoundFadeSpeed = 1f;
	public OneOffEffect putOutEffect;
	private SfxHandle burnSound = new SfxHandle( null, 0f );
	/// <summary>
	/// Centres of every tile this fire marked busy; RemoveBusy walks this list to clear those
	/// marks.
	/// </summary>
	List<Vector3> fireCells = new List<Vector3>();

	public Fire()
	{
	}

	public bool IsOpen()
	{
		return true;
	}

	public Vector3 GetPositionForPerson( Villager p )
	{
		return transform.position;
	}

	public void OnAssigned( Villager p )
	{
		p.SetWorkPosition( GetPositionForPerson( p ) );
	}

	public void OnUnAssigned()
	{
	}

	public int LandMass()
	{
		return cell.landMassIdx;
	}

	public JobCategory GetJobCategory()
	{
		return JobCategory.FireFighter;
	}

	string IEmployer.GetUsedSkill()
	{
		return string.Empty;
	}

	public Fire Create( Vector3 p, Quaternion r )
	{
		return Alloc( p, r ) as Fire;
	}

	/// <summary>
	/// Scales both timers, so it must run after Init, which overwrites them. For example, mul 2
	/// turns a burnout of 10 into 20 and a spread time of 4 into 8.
	/// </summary>
	internal void PostModifyBurnout( float mul )
	{
		spreadTime *= mul;
		burnoutTime *= mul;
	}


	/// <summary>
	/// Resets all per-fire state so a pooled instance can be reused; busyRemoved goes back to
	/// false, so RemoveBusy will act again.
	/// </summary>
	public override void Init()
	{
		cell = World.inst.GetCellData( transform.position );
		busyRemoved = false;
		if ( !fireParticles )
		{
			fireParticles = transform.Find( "FireParticles" ).gameObject.GetComponent<ParticleSystem>();
		}

		if ( float.IsNaN( startingEmissionRate ) )
		{
			startingEmissionRate = fireParticles.emissionRate;
		}

		// A structure lengthens the burn by the length of its xz size vector; a 3 by 4 footprint
		// adds 5 seconds.
		burnoutTime = BurnoutTimeRange.Rand();
		if ( cell.TopStructure )
		{
			burnoutTime += cell.TopStructure.size.xz().magnitude;
		}
		burnTime = 0;
		life = 1f;
		dying = false;
		transform.parent = FireManager.inst.fireContainer.transform;
		fireParticles.Play( true );

		transform.localScale = new Vector3( 1, 1, 1 );

		int tileSum = 0;

		// A building fire covers and marks busy every tile in the building's bounds, while a bare
		// cell covers only itself, so tileSum is at least 1.
		fireCells = new List<Vector3>();
		if ( cell.OccupyingStructure.Count > 0 )
		{
			var building = cell.TopStructure;
			var bound = building.GetBounds();
			bound.y = 0f;
			building.ForEachTileInBounds( ( x, z, c ) =>
			{
				fireCells.Add( c.Center );
				c.AddBusy( this );
				tileSum++;
			} );
			var yAdjust = new Vector3( 0, building.size.y * 0.5f, 0 );
			if ( building.GetComponent<Road>() )
			{
				yAdjust = Vector3.zero;
			}
			transform.position = building.Center() - bound / 2f + yAdjust;
			transform.localScale = new Vector3( bound.x, 0, bound.z );
			transform.position = cell.TopStructure.transform.position;
			if ( building.GetComponent<Field>() )
			{
				building.GetComponent<Field>().timeReset();
			}
		}
		else
		{
			fireCells.Add( cell.Center );
			cell.AddBusy( this );
			tileSum = 1;
		}
		maxFighters = fightersPerTile * tileSum;
		// One volunteer job is registered per possible fighter; Burnout removes all of them.
		for ( int i = 0; i < maxFighters; i++ )
		{
			FireFighterVolunteer job = new FireFighterVolunteer( this );
			JobSystem.inst.AddNewJob( job );
			FireFightingJobs.Add( job );
		}


		// Spreading is tried once, at 40% of the burnout time. For example, a burnout of 10 makes
		// spreading possible after 4 seconds.
		spreadTime = burnoutTime / 2.5f;

		SfxSystem.inst.PlayFromBank( "FireStart", transform.position );
		burnSound = SfxSystem.inst.PlayFromBank( "BuildingFire", transform.position );
		// The loop starts at a random point and silent; Update fades it toward burnInternalVolume
		// at a rate set by burnSoundFadeSpeed.
		burnSound.Time = burnSound.Length * Random.value;
		burnSound.Volume = 0f;
		burnInternalVolume = 1f;
		burnSoundFadeSpeed = 2f;
	}
	float burnInternalVolume;

	/// <summary>
	/// The dying guard makes this run once per fire. It drops the jobs, fades the sound out, and
	/// schedules Release after 5 seconds.
	/// </summary>
	private void Burnout( bool burndown )
	{
		if ( dying )
		{
			return;
		}
		for ( int i = 0; i < FireFightingJobs.Count; i++ )
		{
			JobSystem.inst.RemoveJob( FireFightingJobs[i], true );
		}
		FireFightingJobs.Clear();
		Invoke( "Release", 5 );
		dying = true;
		fireParticles.Stop( true );
		burnInternalVolume = 0;
		burnSoundFadeSpeed = 3f;

		if ( burndown )
		{
			if ( cell.TreeAmount > 0 )
			{
				TreeSystem.inst.DeleteTreesAt( cell );
				cell.Type = ResourceType.None;
			}
			if ( cell.OccupyingStructure.Count > 0 )
			{
				var building = cell.FindHighestNotFireImmune();
				if ( building )
				{
					string buildingName = building.FriendlyName;
					Vector3 buildingCenter = building.Center();

					World.inst.WreckBuilding( building );
					// When other structures remain on the cell, this fire's busy marks are cleared
					// first, then a new fire starts if another burnable structure is found.
					if ( cell.OccupyingStructure.Count > 1 )
					{
						RemoveBusy();
						var newBuilding = cell.FindHighestNotFireImmune();
						if ( newBuilding != null )
						{
							FireManager.inst.StartFireAt( cell );
						}
					}

					KingdomLog.TryLog( "firewreck", string.Format( I2.Loc.ScriptLocalization.FireHasClaimed, buildingName ), KingdomLog.LogStatus.Warning, GameObjectOrVector3: buildingCenter );
				}
			}
		}
	}

	/// <summary>
	/// Each call removes deltaTime/(maxFighters*7) of life. With maxFighters calls per frame, life
	/// falls from 1 to 0 in 7 seconds; with 4 fighters, each call takes a quarter of that rate.
	/// </summary>
	public void ContributeToExtinguish()
	{
		life -= (1f / maxFighters) * Time.deltaTime / putOutTimeAtMaxFight;
	}

	/// <summary>
	/// Reused buffer filled by GetNeighborCells; null entries are skipped.
	/// </summary>
	Cell[] scratchNeighbors = new Cell[4];

	[Range(0,1f)]
	public float forestChance = 0.5f;
	[Range( 0, 1f )]
	public float meadowChance = 0.2f;

	private void Update()
	{
		burnTime += Time.deltaTime;
		if ( !burnSound.Active )
		{
			burnSound = SfxSystem.inst.PlayFromBank( "BuildingFire", transform.position, new SfxParamsOverride { volume = burnSound.Volume } );
		}
		burnSound.Volume = Mathf.MoveTowards( burnSound.Volume, burnInternalVolume, Time.deltaTime / burnSoundFadeSpeed );
		// Weather acts like extra fighters. Heavy rain equals a full crew, so it alone puts the
		// fire out in 7 seconds. Integer division makes 5 fighters give 2 in normal rain and 1 in
		// clear weather.
		int bonusExtinguish = 0;
		if ( Weather.inst.currentWeather == Weather.WeatherType.HeavyRain )
		{
			bonusExtinguish = maxFighters;
		}
		else if ( Weather.inst.currentWeather == Weather.WeatherType.NormalRain )
		{
			bonusExtinguish = maxFighters / 2;
		}
		else if ( Weather.inst.currentWeather == Weather.WeatherType.Clear )
		{
			bonusExtinguish = maxFighters / 4;
		}
		for ( int i = 0; i < bonusExtinguish; i++ )
		{
			ContributeToExtinguish();
		}

		if ( !dying )
		{
			if ( burnTime > spreadTime )
			{
				// Setting spreadTime to infinity makes the spread attempt happen only once per
				// fire.
				spreadTime = float.PositiveInfinity;
				World.inst.GetNeighborCells( cell, ref scratchNeighbors );
				for ( int i = 0; i < scratchNeighbors.Length; i++ )
				{
					if ( scratchNeighbors[i] == null )
					{
						continue;
					}
					float chance = 0f;
					if ( scratchNeighbors[i].TreeAmount > 0 )
					{
						chance = overrideForestChance > 0 ? overrideForestChance : forestChance;
					}
					else if ( scratchNeighbors[i].Type == ResourceType.None )
					{
						chance = overrideMeadowChance > 0 ? overrideMeadowChance : meadowChance;
					}
					// A structure on the neighbour replaces the tree or meadow chance, and an
					// override is used only when it is above zero.
					if ( scratchNeighbors[i].OccupyingStructure.Count > 0 )
					{
						if ( scratchNeighbors[i].TopStructure.UniqueName == "castleblock" )
						{
							chance = overrideCastleChance > 0 ? overrideCastleChance : castleChance;
						}
						else
						{
							chance = overrideBuildingChance > 0 ? overrideBuildingChance : scratchNeighbors[i].TopStructure.fireChance;
						}
					}
					// For example, a forest chance of 0.5 with 40% well protection gives 0.3, and
					// any weather other than None lowers it to 0.05. A negative result never
					// spreads.
					var fireProtection = Well.GetProtectionPercentageOfCell( scratchNeighbors[i] );
					chance *= 1f - fireProtection;
					if ( Weather.inst.currentWeather != Weather.WeatherType.None )
					{
						chance -= 0.25f;
					}
					if ( SRand.value < chance )
					{
						FireManager.inst.StartFireAt( scratchNeighbors[i] );
					}
				}

			}
			if ( burnTime > burnoutTime )
			{
				// Top structures named castleblock or keep burn out without being wrecked.
				var l = cell.TopMostStructure;
				bool canBurnDown = true;
				if ( l != null )
				{
					canBurnDown = l.UniqueName != "castleblock" && l.UniqueName != "keep";
				}
				Burnout( canBurnDown );
			}
			// The put-out effect plays whenever life reaches zero on a frame where the fire was
			// not yet dying, even if Burnout already ran earlier in that frame.
			if ( life <= 0 )
			{
				Burnout( false );
				putOutEffect.CreateAndPlay( transform.position );
			}
		}
	}

	public override void Shutdown()
	{
		fireParticles.Stop( false );
		RemoveBusy();
	}

	/// <summary>
	/// busyRemoved makes repeat calls, from Burnout and from Shutdown, do nothing until Init resets
	/// it.
	/// </summary>
	public void RemoveBusy()
	{
		if ( busyRemoved )
		{
			return;
		}
		busyRemoved = true;
		for ( int i = 0; i < fireCells.Count; i++ )
		{
			var c = World.inst.GetCellData( fireCells[i] );
			c.RemoveBusy( this );
		}
	}

	private void OnDrawGizmos()
	{
		if ( Camera.current != Camera.main )
		{
			return;
		}
		Gizmos.color = Color.red;
		// The sphere shrinks as life drops toward zero.
		Gizmos.DrawWireSphere( cell.Center, life * 0.5f );
	}
}
