using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An effect that plays once and is then put back in its prefab's pool. Create takes a pooled
/// copy of this prefab (or a new one) at a point; once played and no longer alive it is released,
/// if AllowRelease.
/// </summary>
public class OneOffEffect : MonoBehaviour
{
    static Dictionary<OneOffEffect, List<OneOffEffect>> pools = new Dictionary<OneOffEffect, List<OneOffEffect>>();

    public bool AllowRelease = true;

    OneOffEffect prefab;
    bool played;

    public OneOffEffect Create(Vector3 pos)
    {
        List<OneOffEffect> pool;
        if (!pools.TryGetValue(this, out pool))
        {
            pool = new List<OneOffEffect>();
            pools.Add(this, pool);
        }
        OneOffEffect e;
        if (pool.Count > 0)
        {
            e = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }
        else
        {
            e = Instantiate(this);
            e.prefab = this;
        }
        e.transform.position = pos;
        e.AllowRelease = AllowRelease;
        e.played = false;
        e.Init();
        return e;
    }

    public OneOffEffect CreateAndPlay(Vector3 pos)
    {
        OneOffEffect e = Create(pos);
        e.Play();
        return e;
    }

    public virtual void Init()
    {
        gameObject.SetActive(true);
    }

    public virtual void Shutdown()
    {
        gameObject.SetActive(false);
    }

    public void Play()
    {
        played = true;
        foreach (var ps in GetComponentsInChildren<ParticleSystem>())
        {
            ps.Play();
        }
    }

    /// <summary>
    /// Stops emitting; what is already out plays to its end.
    /// </summary>
    public void Stop()
    {
        foreach (var ps in GetComponentsInChildren<ParticleSystem>())
        {
            ps.Stop();
        }
    }

    public void StopImmediately()
    {
        foreach (var ps in GetComponentsInChildren<ParticleSystem>())
        {
            ps.Stop();
            ps.Clear();
        }
        Release();
    }

    public virtual bool IsAlive()
    {
        foreach (var ps in GetComponentsInChildren<ParticleSystem>())
        {
            if (ps.IsAlive())
            {
                return true;
            }
        }
        return false;
    }

    void Release()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        played = false;
        Shutdown();
        if (prefab)
        {
            pools[prefab].Add(this);
        }
    }

    void Update()
    {
        if (played && AllowRelease && !IsAlive())
        {
            Release();
        }
    }
}
