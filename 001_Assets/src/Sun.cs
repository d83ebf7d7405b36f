/*
 * Each frame, syncs the sun light's hard shadows with the settings and blends its shadow strength
 * and intensity by snowFade.
 */
using Assets;
using UnityEngine;

public class Sun : MonoBehaviour
{
    public Light light;

    void Start()
    {
    }

    void Update()
    {
        light.shadows = Settings.inst.Shadows ? LightShadows.Hard : LightShadows.None;
        var snow = TerrainGen.inst.snowFade;
        light.shadowStrength = Mathff.Lerp(0.65f, 0.85f, snow);
        light.intensity = Mathff.Lerp(0.94f, 0.87f, snow);
    }
}
