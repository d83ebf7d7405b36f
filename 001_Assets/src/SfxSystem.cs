/*
 * Plays one-shot sound effects through a pool of reusable AudioSources. Named groups of clips from
 * the inspector bank are indexed by name in Awake. PlayFromBank picks a clip from a group, and
 * PlayClip finds an idle pooled source or creates one, copies the template's settings, applies any
 * overrides, and starts playback. Each play returns an SfxHandle, which is also kept in a fixed
 * static array that Update prunes while it maps the player's sfx volume onto the mixer. Callers
 * reach the system through the static inst field, which is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Assets;

/// <summary>
/// Inspector entry: a name for lookup, a template whose AudioSource settings are copied onto the
/// playing source, and the clips one of which is chosen per play.
/// </summary>
[System.Serializable]
public class SfxGroup
{
    public string name;
    public AudioSource audioSourceTemplate;
    public AudioClip[] sfxGroup;
}

/// <summary>
/// Optional per-play values; float.MinValue marks a field as not set, so ProcessSfxOverrides leaves
/// the template's value in place.
/// </summary>
public class SfxParamsOverride
{
    public float volume = float.MinValue;
    public float pitch = float.MinValue;
}

/// <summary>
/// Lightweight view of one playing AudioSource. Every accessor first checks Active, so once the
/// sound ends or the source is destroyed, reads return defaults and writes are ignored.
/// </summary>
public class SfxHandle
{
    AudioSource source = null;
    float volume = 1f;

    public SfxHandle()
    {
        source = null;
        volume = 1f;
    }

    public SfxHandle(AudioSource source, float volume = 1f)
    {
        this.source = source;
        this.volume = volume;
    }

    /// <summary>
    /// Drops the reference once playback has stopped, so a finished handle never touches a source
    /// that the pool has since reused for another sound.
    /// </summary>
    public void Update()
    {
        if (!Active)
            source = null;
    }

    public float Volume
    {
        get
        {
            return volume;
        }

        // The value is stored even when inactive, but it reaches the AudioSource only while the
        // sound plays.
        set
        {
            if (Active)
            {
                source.volume = value;
            }

            this.volume = value;
        }
    }

    public float Pitch
    {
        // Returns 0 rather than a real pitch when the sound is not playing.
        get
        {
            if (Active)
            {
                return source.pitch;
            }

            return 0;
        }

        set
        {
            if (Active)
            {
                source.pitch = value;
            }
        }
    }

    public float Length
    {
        get
        {
            if (Active)
            {
                return source.clip.length;
            }

            return 0;
        }
    }

    public float Time
    {
        get
        {
            if (Active)
            {
                return source.time;
            }

            return 0;
        }

        set
        {
            if (Active)
            {
                source.time = value;
            }
        }
    }

    public Vector3 Position
    {
        get
        {
            if (Active)
            {
                return source.transform.position;
            }

            return Vector3.zero;
        }

        set
        {
            if (Active)
            {
                source.transform.position = value;
            }
        }
    }

    /// <summary>
    /// Uses Unity's object truthiness, so a destroyed source counts as null; a source that exists
    /// but is not playing is inactive too.
    /// </summary>
    public bool Active
    {
        get
        {
            return source && source.isPlaying;
        }
    }

    public bool IsPlaying
    {
        get
        {
            return Active;
        }
    }

    public void Stop()
    {
        if (Active)
            source.Stop();
    }
}

public class SfxSystem : MonoBehaviour
{
    public static SfxSystem inst;

    public AudioMixer SfxMaster;

    public AudioSource louderNoisesTemplate;
    public SfxGroup[] sfxBank;

    /// <summary>
    /// The limit check is activeHandleCount + 1 &gt;= maxHandles, so at most 999 handles are
    /// tracked (count 999 + 1 reaches 1000 and is refused).
    /// </summary>
    static int maxHandles = 1000;
    static SfxHandle[] activeSoundHandles = new SfxHandle[maxHandles];
    int activeHandleCount = 0;

    /// <summary>
    /// Name-to-group index filled in Awake. Groups with a null or empty name are left out, and the
    /// first group wins on duplicate names.
    /// </summary>
    Dictionary<string, SfxGroup> sfxLookup = new Dictionary<string, SfxGroup>();
    /// <summary>
    /// Pool of AudioSources, each on its own GameObject. It grows whenever no pooled source is idle
    /// and is never shrunk.
    /// </summary>
    List<AudioSource> channels = new List<AudioSource>(10);

    /// <summary>
    /// Returned when the handle limit is reached; its null source makes every accessor a no-op.
    /// </summary>
    SfxHandle nullHandle = new SfxHandle(null, 0);

    private void Awake()
    {
        inst = this;
        foreach (SfxGroup group in sfxBank)
        {
            if (group.name != null && group.name != "")
            {
                if (sfxLookup.ContainsKey(group.name))
                    Debug.LogError("Duplicate SFX Bank Item: " + group.name + ". Fix this.");
                else
                    sfxLookup.Add(group.name, group);
            }
        }
    }

    public SfxHandle PlayFromBank(string groupName, Vector3 position, SfxParamsOverride sfxParamOverride = null)
    {
        return PlayFromBank(groupName, position, 0.0f, sfxParamOverride);
    }

    /// <summary>
    /// An unknown name or an empty group yields a fresh inactive handle instead of null. The
    /// group's template is used unless templateOverride is given.
    /// </summary>
    public SfxHandle PlayFromBank(string groupName, Vector3 position, float delay, SfxParamsOverride sfxParamOverride = null, AudioSource templateOverride = null)
    {
        if (sfxLookup.ContainsKey(groupName))
        {
            SfxGroup group = sfxLookup[groupName];

            if (group.sfxGroup.Length > 0)
            {
                AudioClip clip = group.sfxGroup[SRand.Range(0, group.sfxGroup.Length)];
                return PlayClip(clip, templateOverride == null ? group.audioSourceTemplate : templateOverride, position, delay, sfxParamOverride);
            }
        }

        // Not Playing
        return new SfxHandle(null, 1f);
    }

    /// <summary>
    /// Same random choice as PlayFromBank, but it returns the clip without playing it, or null for
    /// an unknown or empty group.
    /// </summary>
    public AudioClip GetFromBank(string groupName)
    {
        if (sfxLookup.ContainsKey(groupName))
        {
            SfxGroup group = sfxLookup[groupName];

            if (group.sfxGroup.Length > 0)
            {
                return group.sfxGroup[SRand.Range(0, group.sfxGroup.Length)];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null when this object is inactive in the hierarchy or a pooled source has been
    /// destroyed, and returns nullHandle when the handle limit is reached, so callers may get back
    /// null, an inactive handle or a live one.
    /// </summary>
    public SfxHandle PlayClip(AudioClip audioClip, AudioSource audioSourceTemplate, Vector3 position, float delay, SfxParamsOverride sfxParams = null)
    {
        if (!gameObject.activeInHierarchy)
        {
            return null;
        }

        AudioSource newSource = null;

        // Takes the first pooled source that is not playing. The handle limit is checked after
        // this search but before any new source is created, so a full handle array never grows the
        // pool.
        for (int k = 0; k < channels.Count; k++)
        {
            if (channels[k] == null)
                return null;

            if (!channels[k].isPlaying)
            {
                newSource = channels[k];
                break;
            }
        }

        // out of sound handles
        if (activeHandleCount + 1 >= maxHandles)
            return nullHandle;

        if (newSource == null)
        {
            GameObject g = new GameObject();
            g.AddComponent<AudioSource>();
            newSource = g.GetComponent<AudioSource>();
            channels.Add(newSource);
        }

        // The template is applied first and the overrides after it, so an override volume or pitch
        // wins over the template's.
        ApplyTemplate(ref newSource, audioSourceTemplate);

        ProcessSfxOverrides(ref newSource, sfxParams);

        newSource.transform.position = position;
        newSource.clip = audioClip;
        newSource.time = 0.0f;
        // The handle records the volume after the template and overrides, for example template 0.8
        // with override 0.5 records 0.5.
        float newVolume = newSource.volume;

        // Time is reset before playing because a reused source keeps its previous position.
        if (delay > 0.0f)
        {
            newSource.PlayDelayed(delay);
        }
        else
        {
            newSource.Play();
        }

        SfxHandle soundHandle = new SfxHandle(newSource, newVolume);
        AddHandleToUpdate(soundHandle);
        return soundHandle;
    }

    /// <summary>
    /// Apply the master sfx volume to the mixer and drop handles of sounds that have finished.
    /// </summary>
    void Update()
    {
        // Maps the linear volume to decibels on a log scale: the natural log is clamped between -5
        // and 0 and spread onto -80..0 dB. For example, 1 gives ln 0, then 1, then 0 dB; about
        // 0.082 gives ln -2.5, then 0.5, then -40 dB; 0 gives negative infinity, which clamps to
        // -80 dB.
        float masterVolume = Mathf.InverseLerp(-5.0f, 0.0f, Mathf.Log(Settings.inst.MasterSfxVolume));
        masterVolume = Mathf.Lerp(-80.0f, 0.0f, masterVolume);

        SfxMaster.SetFloat("MasterVolume", masterVolume);

        // Finished handles are removed by moving the last active handle into their slot and
        // clearing the old last slot, which keeps the live entries packed at the front of the
        // array.
        for (int k = 0; k < activeHandleCount; k++)
        {
            activeSoundHandles[k].Update();

            if (!activeSoundHandles[k].Active)
            {
                --activeHandleCount;
                activeSoundHandles[k] = activeSoundHandles[activeHandleCount];
                activeSoundHandles[activeHandleCount] = null;
            }
        }
    }

    /// <summary>
    /// Returns false without storing once the 999-handle limit is reached. PlayClip has already
    /// checked the same limit.
    /// </summary>
    bool AddHandleToUpdate(SfxHandle handle)
    {
        if (activeHandleCount + 1 >= maxHandles)
        {
            return false;
        }

        activeSoundHandles[activeHandleCount] = handle;
        ++activeHandleCount;
        return true;
    }

    /// <summary>
    /// Copies playback, 3D and mixer settings and the four custom curves from the template, so a
    /// reused source carries nothing over from its previous sound.
    /// </summary>
    void ApplyTemplate(ref AudioSource a, AudioSource t)
    {
        a.mute = t.mute;
        a.bypassEffects = t.bypassEffects;
        a.bypassListenerEffects = t.bypassListenerEffects;
        a.bypassReverbZones = t.bypassReverbZones;
        // Forced off because pooled sources are started explicitly by PlayClip.
        a.playOnAwake = false;
        a.loop = t.loop;
        a.priority = t.priority;
        a.volume = t.volume;
        a.pitch = t.pitch;
        a.panStereo = t.panStereo;
        a.spatialBlend = t.spatialBlend;
        a.reverbZoneMix = t.reverbZoneMix;
        a.dopplerLevel = t.dopplerLevel;
        a.spread = t.spread;
        a.rolloffMode = t.rolloffMode;
        a.minDistance = t.minDistance;
        a.maxDistance = t.maxDistance;
        a.outputAudioMixerGroup = t.outputAudioMixerGroup;

        a.SetCustomCurve(AudioSourceCurveType.CustomRolloff, t.GetCustomCurve(AudioSourceCurveType.CustomRolloff));
        a.SetCustomCurve(AudioSourceCurveType.ReverbZoneMix, t.GetCustomCurve(AudioSourceCurveType.ReverbZoneMix));
        a.SetCustomCurve(AudioSourceCurveType.SpatialBlend, t.GetCustomCurve(AudioSourceCurveType.SpatialBlend));
        a.SetCustomCurve(AudioSourceCurveType.Spread, t.GetCustomCurve(AudioSourceCurveType.Spread));
    }

    /// <summary>
    /// A null override object leaves the template values unchanged.
    /// </summary>
    void ProcessSfxOverrides(ref AudioSource source, SfxParamsOverride sfxParamOverride)
    {
        if (sfxParamOverride == null)
            return;

        if (sfxParamOverride.volume != float.MinValue)
        {
            source.volume = sfxParamOverride.volume;
        }

        if (sfxParamOverride.pitch != float.MinValue)
        {
            source.pitch = sfxParamOverride.pitch;
        }
    }

    /// <summary>
    /// UI sounds are placed at the main camera so that 3D attenuation does not make them quieter.
    /// </summary>
    public static SfxHandle PlayUiSelect()
    {
        return inst.PlayFromBank("ui_select", Camera.main.transform.position);
    }
    public static SfxHandle PlayUiCancel()
    {
        return inst.PlayFromBank("ui_cancel", Camera.main.transform.position);
    }
}
