using System;

/// <summary>
/// A range set in the inspector: clamp into it, interpolate across it, or pick a random value.
/// </summary>
[Serializable]
public class MinMax
{
    public float Min;
    public float Max;

    public MinMax(float min, float max)
    {
        Min = min;
        Max = max;
    }

    public float Clamp(float v)
    {
        return Mathff.Clamp(v, Min, Max);
    }

    public float Lerp(float t)
    {
        return Mathff.Lerp(Min, Max, t);
    }

    public float Rand()
    {
        return SRand.Range(Min, Max);
    }
}
