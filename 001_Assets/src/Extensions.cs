/*
 * Small helpers for remapping a value, checking an index against a length, testing for null and
 * drawing a random int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    public static float Remap(this float value, float low1, float high1, float low2, float high2)
    {
        // Linear mapping; 5 in [0,10] to [0,100] gives 50, and equal low1 and high1 divide by
        // zero.
        return low2 + (value - low1) * (high2 - low2) / (high1 - low1);
    }

    public static bool IndexInBounds(this int value, Array collection)
	{
        return InBounds(value, collection.Length);
	}

    public static bool IndexInBounds(this int value, List<object> collection)
    {
        return InBounds(value, collection.Count);
    }

    private static bool InBounds(int value, int length)
	{
        return value >= 0 && value < length;
	}

    public static bool IsNull(this object value)
    {
        return value == null;
    }

    public static int Random0toN(this int value)
	{
        return SRand.Range(0, value);
	}
}
