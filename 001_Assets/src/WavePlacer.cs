/*
 * Builds the shoreline wave strips along all four map edges and keeps them in step with the Waves
 * setting. PlaceWaves destroys earlier waves, runs PlaceWaveStripsZ to create the first set in
 * waves, then clones every wave into waves2 with its animation time 3.2 later. PlaceWaveStripsZ
 * makes four passes, one per edge. Each pass finds the first non-water cell near that edge in
 * every row or column, then either places a new wave there or stretches the previous one. Update
 * shows or hides both sets when the setting changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class WavePlacer : MonoBehaviour
{
	public Transform wavePrefabZ;
	public Transform wavePrefabX;

	public Vector3 offset = new Vector3(0.5f, -0.23f, 1.45f);

	public static WavePlacer inst;
	private List<Transform> waves = new List<Transform>();
    private List<Transform> waves2 = new List<Transform>();
    private bool wavesOn = true;

	// Use this for initialization
	void Start()
	{
		inst = this;
	}

	public void PlaceWaveStripsZ()
	{
		var secondRowMax = 10;
		int lastWater = -1;
		int sameCount = 0;

		// r caps how many neighbouring columns may stretch one wave before a new wave starts, and
		// it is redrawn after each new wave.
		int r = SRand.Range(1, 3);

		// X axis -z side and +z side
		for(int t = 0; t < World.inst.GridWidth; t++)
		{
			int firstWater = -1;
			// Looks inward from the low-z edge through the first 10 cells. firstWater ends up as
			// the index of the first cell that is not water, or -1 if all of them are water.
			for(int i = 0; i < secondRowMax; i++)
			{
                if (World.inst.GetCellData(t, i).Type != ResourceType.Water)
				{
					firstWater = i;
					break;
				}
			}

			if(firstWater != -1)
			{
				// When this column has the same shoreline depth as the previous one, the last wave
				// is widened by one unit and slid half a cell along, so it stays centred over both
				// columns. For example, columns 4 and 5 that both have firstWater 3 give one
				// longer wave instead of two.
				if(lastWater == firstWater && waves.Count > 0 && sameCount < r)
				{
					Transform prevWave = waves[waves.Count - 1];
					prevWave.position = new Vector3(prevWave.position.x + 0.5f, -0.23f, firstWater - 1.45f);
					prevWave.localScale = new Vector3(prevWave.localScale.x, prevWave.localScale.y, prevWave.localScale.z + 1);
					sameCount++;
				}
				else
				{
					AddWaveAt(new Vector3(t + offset.x, offset.y, firstWater - offset.z), Quaternion.Euler(0, -90, 0),
					          wavePrefabZ);
					sameCount = 0;
					r = SRand.Range(0, 3);
				}
			}

			lastWater = firstWater;
		}
		// Each pass resets the run state, so a strip never continues across edges.
		lastWater = -1;
		sameCount = 0;
		r = SRand.Range(1, 3);

		// X axis -z side and +z side
		for(int t = 0; t < World.inst.GridWidth; t++)
		{
			int firstWater = -1;
			// Scans inward from the high-z edge, nine cells deep because the bound is exclusive.
			for(int i = World.inst.GridHeight - 1; i > World.inst.GridHeight - secondRowMax; i--)
			{
				if (World.inst.GetCellData(t, i).Type != ResourceType.Water)
				{
					firstWater = i;
					break;
				}
			}

			if(firstWater != -1)
			{
				if(lastWater == firstWater && waves.Count > 0 && sameCount < r)
				{
					Transform prevWave = waves[waves.Count - 1];
					prevWave.position = new Vector3(prevWave.position.x + 0.5f, -0.23f, firstWater + 1 + offset.z);
					prevWave.localScale = new Vector3(prevWave.localScale.x, prevWave.localScale.y, prevWave.localScale.z + 1);
					sameCount++;
				}
				else
				{
					AddWaveAt(new Vector3(t + offset.x, offset.y, firstWater + 1 + offset.z), Quaternion.Euler(0, 90, 0),
					          wavePrefabZ);
					sameCount = 0;
					r = SRand.Range(0, 3);
				}
			}

			lastWater = firstWater;
		}

		lastWater = -1;
		sameCount = 0;
		r = SRand.Range(1, 3);

		// Z axis -x side and +x side
		for(int t = 0; t < World.inst.GridHeight; t++)
		{
			int firstWater = -1;
			for(int i = 0; i < secondRowMax; i++)
			{
				if (World.inst.GetCellData(i, t).Type != ResourceType.Water)
				{
					firstWater = i;
					break;
				}
			}

			if(firstWater != -1)
			{
				if(lastWater == firstWater && waves.Count > 0 && sameCount < r)
				{
					Transform prevWave = waves[waves.Count - 1];
					prevWave.position = new Vector3(firstWater - offset.z, -0.23f, prevWave.position.z + 0.5f);
					prevWave.localScale = new Vector3(prevWave.localScale.x, prevWave.localScale.y, prevWave.localScale.z + 1);
					sameCount++;
				}
				else
				{
					AddWaveAt(new Vector3(firstWater - offset.z, offset.y, t + offset.x), Quaternion.Euler(0, 0, 0), wavePrefabX);
					sameCount = 0;
					r = SRand.Range(0, 3);
				}
			}

			lastWater = firstWater;
		}
		lastWater = -1;
		sameCount = 0;
		r = SRand.Range(1, 3);

		// Z axis -x side and +x side
		for(int t = 0; t < World.inst.GridHeight; t++)
		{
			int firstWater = -1;
			for(int i = World.inst.GridWidth - 1; i > World.inst.GridWidth - secondRowMax; i--)
			{
				if (World.inst.GetCellData(i, t).Type != ResourceType.Water)
				{
					firstWater = i;
					break;
				}
			}

			if(firstWater != -1)
			{
				if(lastWater == firstWater && waves.Count > 0 && sameCount < r)
				{
					Transform prevWave = waves[waves.Count - 1];
					prevWave.position = new Vector3(firstWater + 1 + offset.z, offset.y, prevWave.position.z + 0.5f);
					prevWave.localScale = new Vector3(prevWave.localScale.x, prevWave.localScale.y, prevWave.localScale.z + 1);
					sameCount++;
				}
				else
				{
					AddWaveAt(new Vector3(firstWater + 1 + offset.z, offset.y, t + offset.x), Quaternion.Euler(0, 180, 0),
					          wavePrefabX);
					sameCount = 0;
					r = SRand.Range(0, 3);
				}
			}

			lastWater = firstWater;
		}
	}

	private void AddWaveAt(Vector3 pos, Quaternion R, Transform WavePrefab)
	{
		Transform wave = Instantiate(WavePrefab);
		wave.position = pos;
		wave.rotation = R;
        wave.GetComponent<Wave>().SetTime(SRand.value);
		waves.Add(wave);
	}

	public void PlaceWaves()
	{
		// The prefabs are switched on while cloning so the copies start active, then switched off
		// again below.
		wavePrefabX.gameObject.SetActive(true);
		wavePrefabZ.gameObject.SetActive(true);
		for(int i = 0; i < waves.Count; i++)
		{
			Destroy(waves[i].gameObject);
		}
		waves.Clear();

        for (int i = 0; i < waves2.Count; i++)
        {
            Destroy(waves2[i].gameObject);
        }
        waves2.Clear();

        PlaceWaveStripsZ();

        for (int i = 0; i < waves.Count; i++)
        {
            Transform newWave = Instantiate(waves[i]);
            // Each copy starts 3.2 further along its animation, so the two sets overlap out of
            // step.
            newWave.GetComponent<Wave>().SetTime(waves[i].GetComponent<Wave>().GetTime() + 3.2f);
            waves2.Add(newWave);
        }

        wavePrefabX.gameObject.SetActive(false);
        wavePrefabZ.gameObject.SetActive(false);
        wavesOn = true;
    }

	private void Update()
	{
		// Acts only once waves exist and only when the setting differs from the current state, so
		// it does not touch every wave each frame.
		if(Assets.Settings.inst.Waves != wavesOn && waves.Count > 0)
		{
			wavesOn = Assets.Settings.inst.Waves;
			for (int i = 0; i < waves.Count; i++)
			{
				waves[i].gameObject.SetActive(wavesOn);
			}
            for (int i = 0; i < waves2.Count; i++)
            {
                waves2[i].gameObject.SetActive(wavesOn);
            }
		}
	}
}
