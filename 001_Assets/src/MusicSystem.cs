/*
 * Drives the game's music: layered world tracks whose per-layer volumes follow building density
 * around the camera, main-menu music, viking and dragon attack music that share one stinger, and a
 * priority track that overrides all of them. Each frame, in unscaled time, Update sets both mixers
 * from the music setting and then takes one branch. An active priority track fades everything
 * else. The main menu plays menu music. Otherwise attack music or the density mix drives the
 * layers. Every branch ends by copying tracks[trackIdx].currVolumes into the Layer sources. The
 * attack flags are set by the Start/Stop methods and cleared by Reset and StopWorldSpecificMusic.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;

public class MusicSystem : MonoBehaviour {

    /// <summary>
    /// Update assigns currVolumes[i] to each of these, and currVolumes has four slots, so there
    /// must be no more than four sources.
    /// </summary>
    public AudioSource[] Layer;
	public AudioSource mainMenuMusic;
	public AudioSource vikingMusic;
	public AudioSource vikingStinger;
	public AudioSource dragonMusic;
    public AudioMixer musicMixer;
    public AudioMixer menuMixer;
    public static MusicSystem inst;

    /// <summary>
    /// Smoothed 0..1 zoom factor, used only by UpdateMasterVolumeForDist.
    /// </summary>
    private float currVolumeT = 0;
    /// <summary>
    /// Seconds left before the density mix level may be chosen again.
    /// </summary>
    private float transitionCooldown = 0;
    private int trackIdx = 0;
    /// <summary>
    /// Mix level from the last density check: 0 base, 1 medium, 2 full.
    /// </summary>
    private int volumePick = 0;

    public float RadiusMul = 0.45f;
    public float DensityForLayer2 = 0.35f;
    public float DensityForLayer3 = 0.6f;
    public float FadeInSpeed = 0.5f;
    public float FadeOutSpeed = 0.05f;

    public MinMax Volume = new MinMax(-80, 0);

    public LayeredTrack[] tracks = new LayeredTrack[1];

    private SfxHandle priorityTrack = new SfxHandle();

	/// <summary>
	/// When true the priority track plays at volume 1 instead of following MasterMusicVolume.
	/// </summary>
	private bool priorityTrackIgnoreMusicVolume = false;

	private bool vikingsAttacking = false;
	private bool dragonAttacking = false;

    void Start()
    {
        RestartLayers(RandomTrackIdx());
        inst = this;
    }

    /// <summary>
    /// Moves currVolumeT toward a zoom-based target at 0.25 per second; e.g. desiredDist 21 gives
    /// dist 15 and target 1 - 15/30 = 0.5, while any desiredDist of 6 or less gives 1.
    /// </summary>
    void UpdateMasterVolumeForDist(float dt)
    {
        float dist = Cam.inst.desiredDist - 6;
        float targetVol = Mathf.Clamp01(1 - dist / 30);
        if (targetVol > currVolumeT)
        {
            currVolumeT += dt * 0.25f;
        }
        if (targetVol < currVolumeT)
        {
            currVolumeT -= dt * 0.25f;
        }
        currVolumeT = Mathf.Clamp(currVolumeT, 0, 1);
        musicMixer.SetFloat("Volume", Volume.Lerp(currVolumeT * Assets.Settings.inst.MasterMusicVolume));
    }

    public void PlayIntro() {
        PlayPriorityTrack(SfxSystem.inst.PlayFromBank("intro", Camera.main.transform.position), false);
    }

    public void PlaySailingAdventure() {
        PlayPriorityTrack(SfxSystem.inst.PlayFromBank("music_setsail", Camera.main.transform.position), false);
    }

    public void PlayPriorityTrack(SfxHandle handle, bool ignoreMusicVolume)
    {
        // Stops the current priority track before taking the new handle, so only one plays at a
        // time.
        StopPriorityTrack();
        priorityTrack = handle;
        priorityTrackIgnoreMusicVolume = ignoreMusicVolume;
    }

    public void StopPriorityTrack()
    {
        priorityTrack.Stop();
    }

	public void StopWorldSpecificMusic(){
		StopPriorityTrack();
		vikingStinger.Stop();
		vikingMusic.Stop();
		dragonMusic.Stop();
		dragonAttacking = false;
		vikingsAttacking = false;
	}

    void Update()
    {
        float dt = Time.unscaledDeltaTime;

        // Maps the setting to decibels on a log scale: 1 gives ln 1 = 0 and -10 dB, 0.5 gives ln ≈
        // -0.69 and about -19.7 dB, and anything at or below e^-5 (about 0.0067), including 0,
        // gives -80 dB.
        float currDesiredVolume = Mathf.InverseLerp(-5, 0, Mathf.Log(Assets.Settings.inst.MasterMusicVolume));
        currDesiredVolume = Mathf.Lerp(-80f, -10f, currDesiredVolume);

        musicMixer.SetFloat("Volume", currDesiredVolume);
        menuMixer.SetFloat("Volume", currDesiredVolume);

        if (priorityTrack.Active) //Fade out world music
        {
            for (int i = 0; i < tracks.Length; i++)
            {
                for (int v = 0; v < tracks[i].currVolumes.Length; v++)
                {
                    // These fades are not clamped, so currVolumes can go below 0; the density
                    // branch clamps them back to 0..1 when it next runs.
                    tracks[i].currVolumes[v] -= FadeInSpeed * dt;
                }
            }
            priorityTrack.Volume = priorityTrackIgnoreMusicVolume ? 1 : Assets.Settings.inst.MasterMusicVolume;

			vikingMusic.volume -= dt * FadeOutSpeed;
			dragonMusic.volume -= dt * FadeOutSpeed;
			mainMenuMusic.volume -= dt * FadeOutSpeed;
		}
        else if (GameState.inst.CurrMode == GameState.inst.mainMenuMode) //Main Menu Music
        {
            // Restarts menu music if it has stopped and raises its volume by 1 per second, while
            // world layers fade out at twice the attack-branch rate.
            if (mainMenuMusic.isPlaying == false) mainMenuMusic.Play();
            mainMenuMusic.volume += dt;
            mainMenuMusic.loop = true;

            for (int i = 0; i < tracks.Length; i++)
            {
                for (int v = 0; v < tracks[i].currVolumes.Length; v++)
                {
                    tracks[i].currVolumes[v] -= FadeInSpeed * dt * 2;
                }
            }
        }
        else //GameModes, eg. play mode | world selection mode
        {
            if (mainMenuMusic.isPlaying) mainMenuMusic.Stop();

			if (dragonAttacking) { //Dragon attack overrides viking attack
				for (int i = 0; i < tracks.Length; i++) {
					for (int v = 0; v < tracks[i].currVolumes.Length; v++) {
						tracks[i].currVolumes[v] -= FadeInSpeed * dt;
					}
				}

				vikingMusic.volume -= dt * FadeOutSpeed;
				// Attack music rises at FadeInSpeed while the other attack track falls at the
				// slower FadeOutSpeed (defaults 0.5 and 0.05 per second).
				dragonMusic.volume = Mathf.Clamp01( dragonMusic.volume + FadeInSpeed * dt);
			}
			else if (vikingsAttacking) {
				for (int i = 0; i < tracks.Length; i++) {
					for (int v = 0; v < tracks[i].currVolumes.Length; v++) {
						tracks[i].currVolumes[v] -= FadeInSpeed * dt;
					}
				}

				dragonMusic.volume -= dt * FadeOutSpeed;
				vikingMusic.volume = Mathf.Clamp01( vikingMusic.volume + FadeInSpeed * dt);
			}
			else {
				// With no attack active, each attack track fades out and is stopped once its
				// volume reaches 0.
				if (vikingMusic.isPlaying) {
					vikingMusic.volume -= dt * FadeOutSpeed;
					if (vikingMusic.volume <= 0) {
						vikingMusic.Stop();
					}
				}

				if (dragonMusic.isPlaying) {
					dragonMusic.volume -= dt * FadeOutSpeed;
					if (dragonMusic.volume <= 0) {
						dragonMusic.Stop();
					}
				}
					
				transitionCooldown -= dt;


				// Sampling radius follows camera zoom; e.g. desiredDist 30 gives 13.5, and the
				// clamp keeps it within 4 to 20.
				float radius = Mathf.Clamp(Cam.inst.desiredDist * RadiusMul, 4, 20);

				Vector3 center = Cam.inst.TrackingPos;
				DebugEx.DrawCircle(center, radius, Color.cyan, new Vector3(0, 1, 0), Vector3.forward, 16);
				DebugEx.DrawCircle(center, 0.5f, Color.cyan, new Vector3(0, 1, 0), Vector3.forward, 16);
				// Compared with each building's stored categoryHash and uniqueNameHash, so those
				// must come from the same string hashing.
				int keep = "keep".GetHashCode();
				int path = "path".GetHashCode();

				float amnt = 0; //How much of each song to mix
				// Bounds are clamped to the grid, so the scan never reads cells outside the world.
				int ixMin = (int)Mathff.Clamp(center.x - radius, 0, World.inst.GridWidth);
				int izMin = (int)Mathff.Clamp(center.z - radius, 0, World.inst.GridHeight);
				int ixMax = (int)Mathff.Clamp(center.x + radius, 0, World.inst.GridWidth);
				int izMax = (int)Mathff.Clamp(center.z + radius, 0, World.inst.GridHeight);
				for (int ix = ixMin; ix < ixMax; ix++) {
					for (int iz = izMin; iz < izMax; iz++) {
						Cell cell = World.inst.GetCellDataUnsafe(ix, iz);

						for (int ib = 0; ib < cell.OccupyingStructure.Count; ib++) {
							Building building = cell.OccupyingStructure[ib];
							Vector3 pos = building.cachedPos;
							float distSqrd = Mathff.DistSqrd(pos, center);
							if (distSqrd < radius * radius) {
								// Paths add 0.5, keeps add footprint × (level + 1), and other
								// buildings add their footprint; e.g. a 2×2 keep at level 1 adds
								// 8, and any other 3×3 building adds 9.
								amnt += building.categoryHash == path
									? 0.5f
									: (building.uniqueNameHash == keep
										? building.size.x * building.size.z * (building.GetComponent<Upgradeable>().level + 1) //Keeps get an extra count per size here
										: building.size.x * building.size.z);
							}
						}
					}
				}

				// Density is the summed count over the circle's area; e.g. radius 10 gives area ≈
				// 314, so amnt 150 yields about 0.48, which selects the medium mix with the
				// default thresholds 0.35 and 0.6.
				float normalized = amnt / (Mathf.PI * radius * radius);

				if (transitionCooldown < 0) {
					transitionCooldown = 1; //Only allow this transition every second

					if (normalized < DensityForLayer2)
                        volumePick = 0;
					else if (normalized >= DensityForLayer2 && normalized < DensityForLayer3)
                        volumePick = 1;
					else
                        volumePick = 2;
				}

				// Only layers 0 to 2 follow the density mix, and in winter layer 2 is forced
				// toward 0; each moves toward its target at the fade-in or fade-out speed and is
				// clamped to 0..1.
				for (int i = 0; i < 3; i++) {
					float currVol = tracks[trackIdx].currVolumes[i];
					float targetVol = GetTargetVolume(trackIdx, volumePick, i);

					if (Weather.inst.season == Weather.Season.Winter && i == 2) {
						targetVol = 0;
					}

					if (currVol > targetVol)    currVol -= dt * FadeOutSpeed;
					else if (currVol < targetVol) currVol += dt * FadeInSpeed;

					tracks[trackIdx].currVolumes[i] = Mathf.Clamp01(currVol);
				}

				// Layer 3 follows only the season: it fades out in spring and in during other
				// seasons, both at half speed.
				int n = 3;
				float nVol = tracks[trackIdx].currVolumes[n];

				if (Weather.inst.season == Weather.Season.Spring) {
					nVol -= dt * FadeOutSpeed * 0.5f;
				} else {
					nVol += dt * FadeInSpeed * 0.5f;
				}
				tracks[trackIdx].currVolumes[n] = Mathf.Clamp01(nVol);
			}

			// Once layer 0 stops playing, the next track in order starts, wrapping to 0 after the
			// last.
			if (Layer[0].isPlaying == false)
            {
                RestartLayers((trackIdx + 1) % tracks.Length);
            }

        }

        // Runs after every branch, so the fades computed above reach the sources here, and only
        // for the current track.
        for (int i = 0; i < Layer.Length; i++)
        {
            Layer[i].volume = tracks[trackIdx].currVolumes[i];
        }

		vikingStinger.volume = 1;
    }

    /// <summary>
    /// Returns 0 for any volumePick other than 0, 1 or 2.
    /// </summary>
    float GetTargetVolume(int idx, int volumePick, int i) // volumePick: 0 Base | 1 MedMix | 2 FullMix
    {
        return volumePick == 0 ? tracks[idx].baseMixVolumes[i] : (volumePick == 1 ? tracks[idx].medMixVolumes[i] : (volumePick == 2 ? tracks[idx].fullMixVolumes[i] : 0));
    }

    /// <summary>
    /// Sources beyond the new track's clip count are stopped, so a track with fewer clips leaves
    /// those layers silent.
    /// </summary>
    void RestartLayers(int newIdx)
    {
        trackIdx = newIdx;
        for (int i = 0; i < Layer.Length; i++)
        {
            if (i < tracks[trackIdx].layer.Length)
            {
                Layer[i].clip = tracks[trackIdx].layer[i];
                Layer[i].time = 0;
                Layer[i].Play();
            }
            else
            {
                Layer[i].Stop();
            }
        }
    }

    public void MoveToNextTrack()
    {
        RestartLayers((trackIdx + 1) % tracks.Length);
    }

	public void StartVikingMusic() {
		//Restart stinger
		if (!vikingsAttacking) {
			vikingStinger.time = 0;
			vikingStinger.Play();

			vikingMusic.time = 0;
			vikingMusic.Stop();
			vikingMusic.PlayDelayed(3); //Hack, stinger sounds 'off' unless we delay
		}

		vikingsAttacking = true;
	}

	public void StopVikingMusic() {
		vikingsAttacking = false;
	}

	public void StartDragonMusic() {
		//Restart stinger
		if (!dragonAttacking) {
			vikingStinger.time = 0;
			vikingStinger.Play();

			dragonMusic.time = 0;
			dragonMusic.Stop();
			dragonMusic.PlayDelayed(3); //Hack, stinger sounds 'off' unless we delay
		}

		dragonAttacking = true;
	}

	public void StopDragonMusic() {
		dragonAttacking = false;
	}

	/// <summary>
	/// Clears both attack flags without stopping any source, so attack music then fades out through
	/// Update.
	/// </summary>
	public void Reset() {
		vikingsAttacking = false;
		dragonAttacking = false;
	}

    /// <summary>
    /// Per-track data: a clip per layer and, for each mix level, one target volume per layer.
    /// currVolumes has a fourth slot for the seasonal layer.
    /// </summary>
    [Serializable]
    public class LayeredTrack
    {
        public AudioClip[] layer = new AudioClip[3];
        public float[] baseMixVolumes = new float[3];
        public float[] medMixVolumes = new float[3];
        public float[] fullMixVolumes = new float[3];
        internal float time;
        internal float[] currVolumes = new float[4];
    }

    int RandomTrackIdx() {
        return SRand.Range(0, tracks.Length-1);
    }
}
