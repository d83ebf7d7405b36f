using System;
using UnityEngine;

/// <summary>
/// The time of year and the weather. The year runs Spring, Summer, Fall, Winter; each change of
/// season raises OnSeasonChange. Rain and storms come and go outside winter, snow in winter, and
/// storms throw lightning.
/// </summary>
public class Weather : MonoBehaviour
{
    public enum Season { Spring, Summer, Fall, Winter }

    public enum WeatherType { None, Clear, NormalRain, HeavyRain, Snow }

    public class SeasonChangeArgs : EventArgs
    {
        public Season season;
    }

    [Serializable]
    public class WeatherSaveData : SaveClass<Weather, WeatherSaveData>
    {
        public Season season;
        public float seasonTime;
        public WeatherType currentWeather;
        public float weatherTime;

        public override WeatherSaveData Pack(Weather w)
        {
            season = w.season;
            seasonTime = w.SeasonTime;
            currentWeather = w.currentWeather;
            weatherTime = w.weatherTime;
            return this;
        }

        public override Weather Unpack(Weather w)
        {
            w.season = season;
            w.SeasonTime = seasonTime;
            w.currentWeather = currentWeather;
            w.weatherTime = weatherTime;
            return w;
        }
    }

    public static Weather inst;

    /// <summary>
    /// The weather now; setting it forces the weather.
    /// </summary>
    public static WeatherType CurrentWeather
    {
        get { return inst.currentWeather; }
        set { inst.currentWeather = value; }
    }

    public float SpringTime = 30f;
    public float SummerTime = 150f;
    public float FallTime = 30f;
    public float WinterTime = 120f;
    public float WinterTimeEasy = 90f;

    /// <summary>
    /// Seconds a weather lasts before the next is rolled, and how often a storm strikes.
    /// </summary>
    public MinMax WeatherDuration = new MinMax(20f, 60f);
    public MinMax LightningInterval = new MinMax(2f, 8f);
    public float RainChance = 0.25f;
    public float StormChance = 0.1f;

    /// <summary>
    /// The water surface; ships float on its height.
    /// </summary>
    public Transform Water;

    public event EventHandler<SeasonChangeArgs> OnSeasonChange;

    public Season season = Season.Summer;
    public float SeasonTime;
    public WeatherType currentWeather = WeatherType.Clear;

    float weatherTime;
    float lightningTime;

    void Awake()
    {
        inst = this;
    }

    float SeasonLength(Season s)
    {
        switch (s)
        {
            case Season.Spring: return SpringTime;
            case Season.Summer: return SummerTime;
            case Season.Fall: return FallTime;
            default: return Player.inst.difficulty == Player.Difficulty.Easy ? WinterTimeEasy : WinterTime;
        }
    }

    public float TimeInYear()
    {
        return SpringTime + SummerTime + FallTime + SeasonLength(Season.Winter);
    }

    /// <summary>
    /// The part of the year gone since spring began, 0 to 1.
    /// </summary>
    public float GetYearProgress()
    {
        float t = SeasonTime;
        for (Season s = Season.Spring; s < season; s++)
        {
            t += SeasonLength(s);
        }
        return Mathf.Clamp01(t / TimeInYear());
    }

    /// <summary>
    /// Starts the given season from its beginning without raising OnSeasonChange.
    /// </summary>
    public void SetSeason(Season s)
    {
        season = s;
        SeasonTime = 0f;
        RollWeather();
    }

    public bool IsRaining()
    {
        return currentWeather == WeatherType.NormalRain || currentWeather == WeatherType.HeavyRain;
    }

    public void TrySetClearWeather()
    {
        TrySetWeather(WeatherType.Clear);
    }

    public void TrySetRainyWeather()
    {
        TrySetWeather(WeatherType.NormalRain);
    }

    public void TrySetStormyWeather()
    {
        TrySetWeather(WeatherType.HeavyRain);
    }

    /// <summary>
    /// Winter keeps its snow.
    /// </summary>
    void TrySetWeather(WeatherType w)
    {
        if (season != Season.Winter)
        {
            currentWeather = w;
            weatherTime = WeatherDuration.Rand();
        }
    }

    void RollWeather()
    {
        weatherTime = WeatherDuration.Rand();
        if (season == Season.Winter)
        {
            currentWeather = WeatherType.Snow;
            return;
        }
        float r = SRand.value;
        currentWeather = r < StormChance ? WeatherType.HeavyRain : (r < StormChance + RainChance ? WeatherType.NormalRain : WeatherType.Clear);
    }

    /// <summary>
    /// A bolt at pos: the strike effect, its thunder, and with turnToAshes the focus flash where
    /// the struck burn away. An icy bolt comes with snow and sounds colder.
    /// </summary>
    public void LightningStrike(Vector3 pos, bool icy, bool turnToAshes)
    {
        EffectsMan.inst.LightingStrikeEffect.CreateAndPlay(pos);
        if (turnToAshes)
        {
            EffectsMan.inst.LightingStrikeFocusEffect.CreateAndPlay(pos);
        }
        SfxSystem.inst.PlayFromBank(icy ? "LightningIcy" : "Lightning", pos);
    }

    void Update()
    {
        float dt = Time.deltaTime * Player.inst.timeScale;
        SeasonTime += dt;
        while (SeasonTime >= SeasonLength(season))
        {
            SeasonTime -= SeasonLength(season);
            season = season == Season.Winter ? Season.Spring : season + 1;
            RollWeather();
            if (OnSeasonChange != null)
            {
                OnSeasonChange(this, new SeasonChangeArgs { season = season });
            }
        }

        weatherTime -= dt;
        if (weatherTime <= 0f)
        {
            RollWeather();
        }

        if (currentWeather == WeatherType.HeavyRain)
        {
            lightningTime -= dt;
            if (lightningTime <= 0f)
            {
                lightningTime = LightningInterval.Rand();
                LightningStrike(new Vector3(SRand.Range(0f, World.inst.GridWidth), 0f, SRand.Range(0f, World.inst.GridHeight)), false, false);
            }
        }
    }
}
