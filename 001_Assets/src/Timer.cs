using System;

/// <summary>
/// Counts time up to Duration; Update returns true once each time it runs out, then starts over.
/// A disabled timer does not count.
/// </summary>
[Serializable]
public class Timer
{
    public float Duration;
    public float CurrTime;
    public bool Enabled = true;

    public Timer(float duration)
    {
        Duration = duration;
    }

    public bool Update(float dt)
    {
        if (!Enabled)
        {
            return false;
        }
        CurrTime += dt;
        if (CurrTime < Duration)
        {
            return false;
        }
        CurrTime = Duration > 0f ? CurrTime % Duration : 0f;
        return true;
    }

    public void Reset()
    {
        CurrTime = 0f;
    }

    /// <summary>
    /// The next Update reports the timer as run out.
    /// </summary>
    public void ForceExpire()
    {
        CurrTime = Duration;
    }
}
