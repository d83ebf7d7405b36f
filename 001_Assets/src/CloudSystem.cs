/*
 * Simulates a 50 by 50 grid of cloud puffs whose sizes and drift are computed on a background
 * thread and drawn as one combined mesh. Start creates a cube per cell, merges all child meshes
 * into a single dynamic mesh, and launches the worker thread. The thread reads Perlin noise, a
 * storm blend and punched holes into the shared data array. Update reads the camera, pointer and
 * selection onto the cloud plane for the thread, sets colours and scale, and copies data into the
 * mesh tangents for the shader. Start must run before Update, since Update uses the combined mesh;
 * OnDestroy ends the thread loop.
 */
using UnityEngine;
using Assets.Code;
using System.Threading;

public class CloudSystem : MonoBehaviour
{
	int width = 50;
	int depth = 50;
	public GameObject cloudModel;

	GameObject[] models;
	/// <summary>
	/// Per cell: x is the puff size; y and w start as world x and z but the thread turns them into
	/// drift offsets clamped to plus or minus 0.5; z keeps the start height.
	/// </summary>
	Vector4[] data;
	/// <summary>
	/// Per-cell random value in 0..1 that varies each cell's noise frequency by up to FreqChaos.
	/// </summary>
	float[] frequencies;

	public static CloudSystem inst;

	[Range(0,1)]
	public float threshold1 = 0.5f;
	[Range(0,1)]
	public float stormThreshold1 = 0.2f;

	[Range(0,1)]
	public float threshold2 = 0.625f;
	public float size2 = 2.0f;
	public float stormSize2 = 3.0f;

	public float BaseFreq = 6f;
	[Range(0f,1f)]
	public float FreqChaos = 0.3f;

	public float MaskFrequencyDiv = 2f;
	public float stormScaleSpeed = 1.5f;

	float cloudHeightVR = 10.75f;
	float cloudHeight = 7f;

	public float timeScale = 0.4f;
	public float scaleConstant = 1f;
	float cloudGlobalScale = 1f;
	public float ScaleInSpeed = 4f;
	public float ScaleOutSpeed = 4f;

	System.Threading.Thread UpdateThread;
	/// <summary>
	/// Volatile so the worker thread sees the stop request set on the main thread.
	/// </summary>
	volatile bool stopThread;

	public AnimationCurve CamFadeRadiusToCamZoomDist;

	System.DateTime LastTime;
	int frameCheck;

	float totalTime;

	public Color CloudColor;
	public Color CloudEmission;
	public Color RainCloudColor;
	public Color RainCloudEmission;
	public Color BottomCloudColor;
	public Color BottomCloudEmission;
	public Color BottomRainCloudColor;
	public Color BottomRainCloudEmission;

	public float stormAlpha;

	/// <summary>
	/// Row-major by x: cell (2, 3) is 2 * 50 + 3 = 103.
	/// </summary>
	int index(int x, int z)
	{
		return (x * depth) + z;
	}

	// Use this for initialization
	void Start ()
	{
		CloudSystem.inst = this;
		
		models = new GameObject[width * depth];
		data = new Vector4[models.Length];
		frequencies = new float[models.Length];

		for (int x = 0; x < width; x++)
		{
			for (int z = 0; z < depth; z++)
			{
				int i = index(x, z);
				GameObject g = GameObject.Instantiate(cloudModel);
				g.transform.SetParent(transform);

				models[i] = g;

				data[i].x = 0f; //sizes, starts off with no shadow or clouds
				Vector3 pos = new Vector3(x, 0, z) + transform.position + new Vector3(0.5f, 0.5f, 0.5f);
				data[i].y = pos.x;
				data[i].z = pos.y;
				data[i].w = pos.z;
				// The cube position is offset by half a unit so each puff sits at the centre of
				// its cell.
				frequencies[i] = SRand.value;

				g.transform.position = pos;
				g.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			}
		}

		// Must follow creating the cubes, since it merges and hides all child mesh filters.
		SetupCombineMeshes();

		UpdateThread = new System.Threading.Thread(TickClouds); //setting cloues being done in a thread
		UpdateThread.IsBackground = true;
		UpdateThread.Start();
	}

	void TickClouds()
	{
		while (!stopThread)
		{
			if (Assets.Settings.inst.ShowClouds)
			{
				frameCheck++;
				// Wall-clock time since the previous pass, so the rate of change does not depend
				// on the frame rate.
				float dt = (System.DateTime.Now - LastTime).Milliseconds / 1000f;
				LastTime = System.DateTime.Now;

				float ageChage = dt * 0.35f;
				float maxJump = 0.5f;

				// stormAlpha blends every parameter from calm (0) to storm (1): larger puffs,
				// faster growth and shrinking, lower threshold, higher noise frequency.
				float size = Mathf.Lerp(size2, stormSize2, stormAlpha);

				float spawnSize = Mathf.Lerp(1.0f, stormScaleSpeed, stormAlpha);
				float dtOut = dt * ScaleOutSpeed * spawnSize;
				float dtIn = dt * ScaleInSpeed * spawnSize;

				// x time runs at half the z rate, so the pattern drifts along both axes at
				// different speeds.
				float timeX = totalTime * 0.5f;
				float timeZ = totalTime;

				float freq = BaseFreq + (stormAlpha * 1f);
				float thr1 = Mathf.Lerp(threshold1, stormThreshold1, stormAlpha);

				if (Assets.StreamerEffects.Flag_VeryCloudySky)
				{
					// The very cloudy sky flag lets any positive noise value pass the threshold,
					// and it doubles the mask further down.
					thr1 = 0f;
				}

				int i = 0;
				for (int x = 0; x < width; x++)
				{
					float xp = (float)(x) / (float)width;
					for (int z = 0; z < depth; z++)
					{
						float f = freq + (frequencies[i] * FreqChaos);
						float zp = (float)(z) / (float)depth;

						float clouds = Mathf.PerlinNoise(timeX + xp * f, timeZ + zp * f); //note offsets for xand z
						float mask = Mathf.PerlinNoise(timeX + xp * f / MaskFrequencyDiv, timeZ + zp * f / MaskFrequencyDiv);

						if (Assets.StreamerEffects.Flag_VeryCloudySky)
						{
							mask *= 2.0f;
						}

						float targetSize = 0f;

						// A cell gets a cloud only where both the detail noise passes thr1 and the
						// coarser mask noise exceeds 0.5; elsewhere it shrinks to 0.
						if (clouds > thr1 /*threshhold*/ && mask > 0.5f)
						{
							targetSize = size * clouds;
						}

						float xd = x;
						float zd = z;

						float yd = data[i].x;

						// Moves the size toward the target by one step without overshooting: size
						// 0.3, target 0.8 and dtIn 0.1 give 0.4.
						if (yd > targetSize)
						{
							yd -= dtOut;
							data[i].x = Mathf.Max(targetSize, yd);
						}
						else
						{
							yd += dtIn;
							data[i].x = Mathf.Min(targetSize, yd);
						}

						float offsetX = 0f;
						float offsetZ = 0f;

						//this one calculate offset
						if (data[i].x > 0.001f && data[i].x < 1.25f)
						{
							float highestX = 0f;
							float highestZ = 0f;
							float highest = yd;
							int selected = -1;
							for (int ix = -1; ix < 2; ix++)
							{
								for (int iy = -1; iy < 2; iy++)
								{
									int index = this.index(ix + x, iy + z);
									if (index > 0 && index < models.Length)
									{
										if (data[index].x > highest)
										{
											selected = index;
											highest = data[index].x;
											highestX = ix + x;
											highestZ = iy + z;
										}
									}
								}
							}

							if (selected != -1)
							{
								offsetX = highestX - xd;
								offsetZ = highestZ - zd;
							}
						}

						float dataY = data[i].y;
						float dataW = data[i].w;

						// Each pass moves the offset a fraction ageChage of the way to its target:
						// 100 ms gives 0.035.
						float yTarget = dataY + (offsetX - dataY) * ageChage;
						float wTarget = dataW + (offsetZ - dataW) * ageChage;

						// Clamps both offsets to plus or minus maxJump.
						if (yTarget > maxJump)
						{
							yTarget = maxJump;
						}
						if (yTarget < -maxJump)
						{
							yTarget = -maxJump;
						}
						if (wTarget > maxJump)
						{
							wTarget = maxJump;
						}
						if (wTarget < -maxJump)
						{
							wTarget = -maxJump;
						}

						data[i].y = yTarget;
						data[i].w = wTarget;

						i++;
					}
				}

				// Clears clouds around points read on the main thread: the VR pointer, or the
				// camera centre, pointer and selected cell.
				if (VR.inVR)
				{
					float dist = CamFadeRadiusToCamZoomDist.Evaluate(vrPointerDist);
					PunchHoleAndRadius(mousePos, Mathf.Max(4f, dist * 1.2f), dtOut);
				}
				else
				{
					float camDt = 0f;
					// Outside playing mode the camera radius is 0, which clears no cells.
					if (GameState.inst.playingMode == GameState.inst.CurrMode)
					{
						camDt = CamFadeRadiusToCamZoomDist.Evaluate(Cam.inst.dist);
					}
					PunchHoleAndRadius(camPos, camDt, dtOut);
					PunchHoleAndRadius(mousePos, Mathf.Max(4f, camDt * 1.2f), dtOut);
					PunchHoleAndRadius(selectedObjPos, Mathf.Max(6f, camDt * 1.2f), dtOut);
				}
			}

			// Yields between passes; the loop runs until stopThread is set.
			System.Threading.Thread.Sleep(1);
		}
	}

	void PunchHoleAndRadius(Vector3 pos, float radius, float scaleOutDt)
	{
		// Converts a world position to grid coordinates: with cloudGlobalScale 2, world x 30 maps
		// to 30 / 1.5 = 20, minus the system's x position.
		float globalOffset = 1f / (.75f * cloudGlobalScale);
		float posX = pos.x * globalOffset - locX;
		float posZ = pos.z * globalOffset - locZ;
		// The window is clamped to the grid, so a hole partly off the grid touches only the cells
		// inside.
		int minX = Mathf.Clamp((int)(posX - radius), 0, width);
		int minZ = Mathf.Clamp((int)(posZ - radius), 0, depth);
		int maxX = Mathf.Clamp((int)(posX + radius), 0, width);
		int maxZ = Mathf.Clamp((int)(posZ + radius), 0, depth);
		float radiusSqr = radius * radius;
		for (int x = minX; x < maxX; x++)
		{
			for (int z = minZ; z < maxZ; z++)
			{
				int i = index(x, z);
				if ((posX - x) * (posX - x) + (posZ - z) * (posZ - z) < radiusSqr)
				{
					float yd = data[i].x;

					if (yd > 0f)
					{
						// Holes shrink puffs three times faster than the normal shrink step and
						// never below 0.
						yd -= (scaleOutDt * 3f);

						data[i].x = Mathf.Max(0f, yd);
					}
				}
			}
		}
	}

	void SetupCombineMeshes()
	{
		if (!Cloud1)
		{
			Cloud1 = GameObject.CreatePrimitive(PrimitiveType.Cube);
		}

		var meshFilters = new System.Collections.Generic.List<MeshFilter>();
		GetComponentsInChildren<MeshFilter>(meshFilters);

		combine = new CombineInstance[meshFilters.Count];

		for (int i = 0; i < combine.Length; i++)
		{
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;

			meshFilters[i].gameObject.SetActive(false);
		}

		// All cubes become one mesh, drawn with this object's material and shadow settings; marked
		// dynamic because its tangents are rewritten each frame.
		Cloud1.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, true, true);
		Cloud1.GetComponent<MeshFilter>().mesh.MarkDynamic();

		Cloud1.GetComponent<MeshRenderer>().sharedMaterial = this.GetComponent<MeshRenderer>().sharedMaterial;
		Cloud1.GetComponent<MeshRenderer>().receiveShadows = this.GetComponent<MeshRenderer>().receiveShadows;
		Cloud1.GetComponent<MeshRenderer>().shadowCastingMode = this.GetComponent<MeshRenderer>().shadowCastingMode;

		// 24 vertices per cube: 2500 cubes need 60000 entries.
		texCoords = new Vector4[combine.Length * 24]; //a mesh has 24 verticies, so a instance of it has 24, so we count how many whole combined meshes ther are and * 24
	}

	void CopyTexCoords()
	{
		//data is 4 floats x, y, z, w
		//each one is used for 24 verticies

		for (int i = 0; i < texCoords.Length; i += 24)
		{
			// Every vertex of cube x gets that cell's data, so the shader sees one value for the
			// whole cube.
			int x = (int)i / 24;
			texCoords[i] = data[x];
			texCoords[i + 1] = data[x];
			texCoords[i + 2] = data[x];
			texCoords[i + 3] = data[x];
			texCoords[i + 4] = data[x];
			texCoords[i + 5] = data[x];
			texCoords[i + 6] = data[x];
			texCoords[i + 7] = data[x];
			texCoords[i + 8] = data[x];
			texCoords[i + 9] = data[x];
			texCoords[i + 10] = data[x];
			texCoords[i + 11] = data[x];
			texCoords[i + 12] = data[x];
			texCoords[i + 13] = data[x];
			texCoords[i + 14] = data[x];
			texCoords[i + 15] = data[x];
			texCoords[i + 16] = data[x];
			texCoords[i + 17] = data[x];
			texCoords[i + 18] = data[x];
			texCoords[i + 19] = data[x];
			texCoords[i + 20] = data[x];
			texCoords[i + 21] = data[x];
			texCoords[i + 22] = data[x];
			texCoords[i + 23] = data[x];
		}

		// The cell data reaches the shader through the tangent channel.
		Cloud1.GetComponent<MeshFilter>().mesh.tangents = texCoords;
	}

	float locX;
	float locZ;

	Plane GetCloudPlane()
	{
		return new Plane(Vector3.up, transform.position + new Vector3(0f, cloudHeight * cloudGlobalScale, 0f));
	}

	Vector3 camPos;
	Vector3 mousePos;
	Vector3 selectedObjPos;
	float vrPointerDist;

	GameObject Cloud1;

	Vector4[] texCoords;

	CombineInstance[] combine;

	void Update ()
	{
		locX = this.transform.position.x;
		locZ = this.transform.position.z;

		// Both colour pairs are blended by stormAlpha from calm to rain colours.
		Cloud1.GetComponent<MeshRenderer>().material.SetVector("_Emission", Color.Lerp(CloudColor, RainCloudColor, stormAlpha));
		Cloud1.GetComponent<MeshRenderer>().material.SetColor("_Color", Color.Lerp(CloudEmission, RainCloudEmission, stormAlpha));
		Cloud1.GetComponent<MeshRenderer>().material.SetVector("_BottomEmission", Color.Lerp(BottomCloudColor, BottomRainCloudColor, stormAlpha));
		Cloud1.GetComponent<MeshRenderer>().material.SetColor("_BottomColor", Color.Lerp(BottomCloudEmission, BottomRainCloudEmission, stormAlpha));

		float max = Mathff.Max(World.inst.GridWidth, World.inst.GridHeight);
		// The cloud layer scales with the larger map side: a 100 by 80 map with scaleConstant 1
		// gives 100, and height is capped at 2.
		cloudGlobalScale = max / scaleConstant;

		Cloud1.transform.localScale = new Vector3(cloudGlobalScale, Mathff.Min(cloudGlobalScale, 2f), cloudGlobalScale);

		float dt = Time.deltaTime * timeScale;
		totalTime += dt;

		if (Assets.Settings.inst.ShowClouds)
		{
			// Copied only while clouds are shown, like the thread's update.
			CopyTexCoords();
		}

		if (VR.inVR)
		{
			Ray r = PointingSystem.GetRay();

			Plane p = GetCloudPlane();

			float d = 0f;
			if (p.Raycast(r, out d))
			{
				mousePos = r.GetPoint(d);
				vrPointerDist = d;
			}
		}
		else
		{
			Ray r = new Ray(Cam.inst.transform.position, Cam.inst.GetDirection());

			Plane p = GetCloudPlane();

			float d = 0f;
			// The hit distance is used whether or not the ray meets the plane.
			p.Raycast(r, out d);

			camPos = r.GetPoint(d);

			if (UnityEngine.Camera.main != null)
			{
				Ray rm = PointingSystem.GetRay();

				float dm = 0f;
				p.Raycast(rm, out dm);

				mousePos = rm.GetPoint(dm);
			}

			if (GameUI.inst.GetCellSelected() != null)
			{
				Ray rs = new Ray(GameUI.inst.GetCellSelected().Center, -Cam.inst.GetDirection());

				// This plane uses cloudHeight without the global scale, unlike GetCloudPlane.
				Plane ps = new Plane(Vector3.up, transform.position + new Vector3(0f, cloudHeight, 0f));

				float ds = 0f;
				ps.Raycast(rs, out ds);

				selectedObjPos = rs.GetPoint(ds);
			}
		}

		Cloud1.SetActive(Assets.Settings.inst.ShowClouds);


		// Keeps the combined mesh at its x and z and sets its height to 0, or to the VR height
		// difference in VR.
		Vector3 setPos = Cloud1.transform.position.xz() + (VR.inVR ? new Vector3(0f, cloudHeightVR - cloudHeight, 0f) : Vector3.zero);

		Cloud1.transform.position = setPos;
	}

	void OnDestroy()
	{
		// Stops the worker when the component is destroyed (threads cannot be aborted on this runtime).
		stopThread = true;
	}
}
