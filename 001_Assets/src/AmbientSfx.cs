/*
 * Drives looping ambient sounds from what lies around the camera. A coroutine started in Start
 * scans the grid cells within a radius of the ground point under the bottom edge of the view. It
 * yields after every ten counted cells and builds water, tree, open and building counts in running
 * sums. When a pass ends, those sums are copied into the fields that Update reads. Update restarts
 * any source that stopped, sets forest and ocean volume from the shares of cells, fades the rain,
 * winter and town sounds toward full or silent, and sets two mixer parameters from the camera
 * height.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class AmbientSfx : MonoBehaviour
{

	#region Fields
	
	/// <summary>
	/// Reset and the first two seconds of play hold this handle's volume at zero.
	/// </summary>
	SfxHandle cameraWoosh=new SfxHandle(null,0f);

	public AudioMixerGroup CloseAmbientMixer;
	public MinMax CloseAmbientFalloff;
	public MinMax CloseAmbientVolume = new MinMax(-80, 0);
	
	public AudioMixerGroup FarAmbientMixer;
	public MinMax FarAmbientFadeIn;
	public MinMax FarAmbientVolume = new MinMax(-80, 0);

	public AudioSource FieldSource;
	public AudioSource ForestSource;
	public AudioSource RainSource;
	public AudioSource WinterSource;
	public AudioSource WaterSource;
	public AudioSource HighWindSource;
	public AudioSource SelectedBuildingSource;
	public AudioSource TownSource;
	/// <summary>
	/// Fade rate in volume units per second: at 1, a full fade from 0 to 1 takes one second.
	/// </summary>
	private float genericFadeTime = 1;
	
	/// <summary>
	/// Number of counted buildings in the scan circle at or above which the town loop fades in;
	/// below it, the loop fades out.
	/// </summary>
	public int BuildingCountTownAmbientThreshold = 10;

	/// <summary>
	/// Results of the last completed pass of TileProcessor; Update reads only these, never the
	/// partial sums still being built.
	/// </summary>
	int total, field, forest, water, buildings;
	/// <summary>
	/// Running counts for the pass in progress, zeroed at the start of each pass and filled by
	/// EvalTile.
	/// </summary>
	int totalSum, fieldSum, forestSum, waterSum, buildingsSum;

	/// <summary>
	/// Hashes of structure names that EvalTile does not count as buildings, so roads, gates and
	/// wall blocks alone never raise the town count.
	/// </summary>
	int[] sfxBuildingCountIgnore = new int[]
	{
		"stoneroad".GetHashCode(),
		"road".GetHashCode(),
		"gate".GetHashCode(),
		"woodengate".GetHashCode(),
		"castleblock".GetHashCode(),
		"woodcastleblock".GetHashCode()
	};

	#endregion

	#region Functions

	void Start()
	{
		// Faded sources start silent so they ramp up from zero.
		Reset();
		StartCoroutine("TileProcessor");
	}
	void Reset()
	{
		FieldSource.volume = 0f;
		ForestSource.volume = 0f;
		RainSource.volume = 0f;
		WinterSource.volume = 0f;
		WaterSource.volume = 0f;
		SelectedBuildingSource.volume = 0f;
		cameraWoosh.Volume=0f;
	}
	
	void Update()
	{
		// Each source is refilled from the sound bank and restarted whenever it is not playing, so
		// a clip that ends starts again on the next frame.
		if(!RainSource.isPlaying)
		{
			RainSource.clip=SfxSystem.inst.GetFromBank("AmbientRain");
			RainSource.Play();
		}
		if(!WinterSource.isPlaying)
		{
			WinterSource.clip=SfxSystem.inst.GetFromBank("AmbientWinter");
			WinterSource.Play();
		}
		if(!ForestSource.isPlaying)
		{
			ForestSource.clip=SfxSystem.inst.GetFromBank("AmbientForest");
			ForestSource.Play();
		}
		if(!FieldSource.isPlaying)
		{
			FieldSource.clip=SfxSystem.inst.GetFromBank("AmbientField");
			FieldSource.Play();
		}
		if(!WaterSource.isPlaying)
		{
			WaterSource.clip=SfxSystem.inst.GetFromBank("AmbientOcean");
			WaterSource.Play();
		}
		if(!HighWindSource.isPlaying)
		{
			HighWindSource.clip=SfxSystem.inst.GetFromBank("AmbientWind");
			HighWindSource.Play();
		}
		if(!TownSource.isPlaying)
		{
			TownSource.clip=SfxSystem.inst.GetFromBank("AmbientTown");
			TownSource.Play();
		}
		
		// Volume moves by genericFadeTime * deltaTime toward 1 while raining and toward 0
		// otherwise, clamped to 0..1; at 60 fps a full fade-in takes 60 frames.
		RainSource.volume = Mathf.Clamp01(RainSource.volume+genericFadeTime*(Weather.inst.IsRaining()?1:-1)*Time.deltaTime);
		// Outside playing mode, rain is cut to zero at once instead of fading.
		RainSource.volume*=(GameState.inst.CurrMode==GameState.inst.playingMode?1:0);
		
		WinterSource.volume = Mathf.Clamp01(WinterSource.volume+genericFadeTime*(Weather.inst.season==Weather.Season.Winter?1:-1)*Time.deltaTime);
		
		// Share of scanned cells that have trees, e.g. 12 of 48 cells gives 0.25.
		ForestSource.volume = (float)forest / total;
		FieldSource.volume = 0f;
		
		WaterSource.volume = (float)water  / total;
		
		TownSource.volume = Mathf.Clamp01(TownSource.volume+genericFadeTime*(buildings>=BuildingCountTownAmbientThreshold?1:-1)*Time.deltaTime);
		
		// Camera height is clamped into CloseAmbientFalloff and divided by its Max, then
		// subtracted from 1, so the input falls as the camera rises; e.g. falloff 0..20 at height
		// 5 gives 1 - 5/20 = 0.75, which is passed to CloseAmbientVolume.Lerp.
		float computedCloseVolume = CloseAmbientVolume.Lerp(1f - CloseAmbientFalloff.Clamp(Cam.inst.transform.position.y) / CloseAmbientFalloff.Max);
		CloseAmbientMixer.audioMixer.SetFloat("CloseVolume", computedCloseVolume);
		if(Time.time < 2f) cameraWoosh.Volume=0f;
		
		// The far mix runs the other way: clamped height over FarAmbientFadeIn.Max grows with
		// height, e.g. height 15 with 0..30 gives 0.5.
		float computedFarVolume = FarAmbientVolume.Lerp(FarAmbientFadeIn.Clamp(Cam.inst.transform.position.y)/FarAmbientFadeIn.Max);
		FarAmbientMixer.audioMixer.SetFloat("FarVolume", computedFarVolume);
	}

	IEnumerator TileProcessor()
	{
		while (true)
		{
			if (Cam.inst == null
			    || MusicSystem.inst == null
			    || Camera.main == null)
			{
				yield return null;
				continue;
			}

			// Scan radius in cells scales with camera distance, is kept between 4 and 10, and is
			// truncated to an int; e.g. distance 30 with RadiusMul 0.2 gives 6.
			int radius = (int) Mathf.Clamp(Cam.inst.desiredDist * MusicSystem.inst.RadiusMul, 4, 10);

			totalSum = 0;
			fieldSum = 0;
			forestSum = 0;
			waterSum = 0;
			buildingsSum = 0;

			// A ray through the bottom middle of the viewport is cast onto the y = 0 plane, and
			// the hit point becomes the scan centre, so the scan follows the near edge of the
			// view.
			Ray rayFromBottomCamView = Cam.inst.GetComponent<Camera>().ScreenPointToRay(Camera.main.ViewportToScreenPoint(new Vector3(0.5f, 0f)));
			Plane plane = new Plane(Vector3.up, Vector3.zero);
						float enter;
						plane.Raycast(rayFromBottomCamView, out enter);
						Vector3 groundAtBottomOfCamView = rayFromBottomCamView.GetPoint(enter);

			int evaluatedTiles = 0;

			// Without cell data the loops are skipped, and the pass publishes zero counts.
			if (World.inst.GetCellData(0, 0) != null)
			{
				int sx = (int) groundAtBottomOfCamView.x;
				int sz = (int) groundAtBottomOfCamView.z;
				int radiusSqrd = radius * radius;
				// Bounds are clamped to the grid; the distance check below trims this square to a
				// circle.
				int minx = Mathf.Max(sx - radius, 0);
				int minz = Mathf.Max(sz - radius, 0);
				int maxx = Mathf.Min(sx + radius, World.inst.GridWidth - 1);
				int maxz = Mathf.Min(sz + radius, World.inst.GridHeight - 1);

				for (int z = minz; z <= maxz; z++)
				{
					for (int x = minx; x <= maxx; x++)
					{
						Cell cell = World.inst.GetCellDataClamped(x, z);

						if (cell != null)
						{
							int distSqrd = (x - sx) * (x - sx) + (z - sz) * (z - sz);

							// With radius 4, radiusSqrd is 16: an offset of (3,2) gives 13 and is
							// counted, while (3,3) gives 18 and is skipped.
							if (distSqrd <= radiusSqrd)
							{
								EvalTile(cell);
								evaluatedTiles++;

								// make sure we only evaluate 10 tiles per frame
								if (evaluatedTiles%10 == 0)
								{
									// Yielding mid-loop is why counts go into the *Sum fields and
									// are published only after the loops finish.
									yield return null;
								}
							}
						}
					}
				}
			}

			// The finished pass is published in one step so Update never sees half-counted values.
			total = totalSum;
			field = fieldSum;
			forest = forestSum;
			water = waterSum;
			buildings = buildingsSum;

			yield return null;
		}
	}

	/// <summary>
	/// A single cell can add to both the water and tree counts; field means neither water nor
	/// trees; a structure counts as a building unless its topmost structure matches an ignored
	/// hash.
	/// </summary>
	void EvalTile(Cell cell)
	{
		totalSum++;
				
		if (cell.Type == ResourceType.Water)
		{
			waterSum++;
		}
		if (cell.TreeAmount > 0)
		{
			forestSum++;
		}
		if (cell.Type != ResourceType.Water && cell.TreeAmount == 0)
		{
			fieldSum++;
		}
		if (cell.TopMostStructure != null && !cell.TopMostStructureIs(sfxBuildingCountIgnore))
		{
			buildingsSum++;
		}
	}
		
	#endregion
}
