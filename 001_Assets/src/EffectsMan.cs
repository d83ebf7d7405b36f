/*
 * Holds one-shot effect assets assigned in the Inspector and exposes them through the static inst,
 * set in Awake, so other code can reach them directly.
 */
using UnityEngine;

public class EffectsMan : MonoBehaviour
{
    public OneOffEffect BuildEffect;

    public OneOffEffect WallHitEffect;

    public OneOffEffect WoodHitEffect;

    public OneOffEffect GroundImpactEffect;

    public OneOffEffect LightingStrikeEffect;

    public OneOffEffect LightingStrikeFocusEffect;

    public OneOffEffect BuildingCollapseExplode;

    public OneOffEffect BuildPuff;

    public OneOffEffect RemoveStonePoof;

    public OneOffEffect UnitAdd;

    public OneOffEffect HealthEffect;


    public OneOffEffect ExplodeEffect;

    public OneOffEffect GibsEffect;

    public OneOffEffect GhostEffect;

    public OneOffEffect PathMarker;

    /// <summary>
    /// Later instances overwrite it in Awake.
    /// </summary>
    public static EffectsMan inst;

    private void Awake()
    {
        inst = this;
    }

    void Start()
    {

    }

    void Update()
    {

    }

}
