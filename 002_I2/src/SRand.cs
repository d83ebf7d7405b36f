/// <summary>
/// Random-number helpers in the style of Unity's Random, backed by one shared System.Random that is
/// seeded from the current millisecond (0 to 999) until SetSeed replaces it; the overloads that
/// take a System.Random use the caller's generator and leave the shared one untouched.
/// </summary>
public static class SRand
{
    private static System.Random srand = new System.Random(System.DateTime.Now.Millisecond);

    public static int Range(int min, int max)
    {
        return srand.Next(min, max);
    }

    /// <summary>
    /// Scales a draw in [0, 1) into [min, max); for example, min 2, max 4 and a draw of 0.5 give 3.
    /// </summary>
    public static float Range(float min, float max)
    {
        return min + (float)srand.NextDouble() * (max - min);
    }

    public static float value
    {
        get { return (float)srand.NextDouble(); }
    }

    public static int Range(int min, int max, System.Random r)
    {
        return r.Next(min, max);
    }

    public static float Range(float min, float max, System.Random r)
    {
        return min + (float)r.NextDouble() * (max - min);
    }

    public static float Value(System.Random r)
    {
        return (float)r.NextDouble();
    }

    public static void SetSeed(int seed)
    {
        srand = new System.Random(seed);
    }

    public static bool CoinFlip()
    {
        return Range(0, 2) == 0;
    }

    public static UnityEngine.Vector3 insideUnitSphere {
        get {
            UnityEngine.Vector3 res = new UnityEngine.Vector3(Range(-1f, 1f), Range(1, -1f), Range(-1f, 1f));
            float distance = res.magnitude;
            if (distance > 1.0f)
            {
                res.Normalize();
            }
            return res;
        }
    }
}
