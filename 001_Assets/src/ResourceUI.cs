/*
 * Updates the resource bar every frame from the player's focused resources. Every count is floored
 * at 0, food is capped at MaxFoodStorage, and gold shows the focused landmass owner's gold against
 * its storage limit. FlashResourcesUIRed turns the food, wood, stone and gold labels red where a
 * cost is more than the player holds. After half a second, Update eases those four labels back to
 * white.
 */
using UnityEngine;
using TMPro;

public class ResourceUI : MonoBehaviour {

    public TextMeshProUGUI woodTextUI;
    public TextMeshProUGUI stoneTextUI;
    public TextMeshProUGUI foodTextUI;
    public TextMeshProUGUI goldTextUI;
    public TextMeshProUGUI charcoalTextUI;
    public TextMeshProUGUI ironTextUI;
    public TextMeshProUGUI toolsTextUI;
    public TextMeshProUGUI armamentTextUI;

    float resourceTextColorRestoreDelay = 0;

    // Update is called once per frame
    void Update () {

        float dt = Time.unscaledDeltaTime;

        // Gold is only refreshed when the focused landmass has an owner; otherwise the label keeps
        // its last text.
        LandmassOwner lord = World.GetLandmassOwner(Player.inst.FocusedLandMass);
        
        woodTextUI.SetText("{0}", Mathff.Max(0, Player.inst.FocusedResources.Get(FreeResourceType.Tree)) );
        stoneTextUI.SetText("{0}", Mathff.Max(0, Player.inst.FocusedResources.Get(FreeResourceType.Stone)));

        if (lord != null)
            goldTextUI.SetText("{0}/{1}", Mathff.Max(0, lord.Gold), lord.MaxGoldStorage);
        

        // Shows stored food against capacity, with the stored part clamped into 0..MaxFoodStorage:
        // 250 wheat with a capacity of 200 reads "200/200".
        foodTextUI.SetText("{0}/{1}", Mathf.Min(Mathff.Max(0, Player.inst.FocusedResources.Get(FreeResourceType.Wheat)), Player.inst.MaxFoodStorage), Player.inst.MaxFoodStorage );

        charcoalTextUI.SetText("{0}", Mathff.Max(0, Player.inst.FocusedResources.Get(FreeResourceType.Charcoal)));
        ironTextUI.SetText("{0}", Mathff.Max(0, Player.inst.FocusedResources.Get(FreeResourceType.IronOre)));
        toolsTextUI.SetText("{0}", Mathff.Max(0, Player.inst.FocusedResources.Get(FreeResourceType.Tools)));
        armamentTextUI.SetText("{0}", Mathff.Max(0, Player.inst.FocusedResources.Get(FreeResourceType.Armament)));

        // The delay keeps counting down below zero; the color fade runs on every frame once it is
        // negative.
        resourceTextColorRestoreDelay -= dt;
        if (resourceTextColorRestoreDelay < 0)
        {
            // Lerping by dt * 5 each frame removes about 8% of the remaining difference per frame
            // at 60 fps, so the red fades out over roughly half a second.
            woodTextUI.color = Color.Lerp(woodTextUI.color, Color.white, dt * 5);
            stoneTextUI.color = Color.Lerp(stoneTextUI.color, Color.white, dt * 5);
            foodTextUI.color = Color.Lerp(foodTextUI.color, Color.white, dt * 5);
            goldTextUI.color = Color.Lerp(goldTextUI.color, Color.white, dt * 5);
        }
    }

    /// <summary>
    /// Sets the half-second hold before the fade and reddens only the four labels whose resource is
    /// short for the cost R.
    /// </summary>
    public void FlashResourcesUIRed(Assets.Code.ResourceAmount R)
    {
        resourceTextColorRestoreDelay = 0.5f;
        Player p = Player.inst;
        if (p.FocusedResources.Get(FreeResourceType.Wheat) < R.Get(FreeResourceType.Wheat))
        {
            foodTextUI.color = Color.red;
        }
        if (p.FocusedResources.Get(FreeResourceType.Tree) < R.Get(FreeResourceType.Tree))
        {
            woodTextUI.color = Color.red;
        }
        if (p.FocusedResources.Get(FreeResourceType.Stone) < R.Get(FreeResourceType.Stone))
        {
            stoneTextUI.color = Color.red;
        }
        // Gold is checked against the player's own landmass owner, whereas the gold label shows
        // the focused landmass's owner.
        if (p.PlayerLandmassOwner.Gold < R.Get(FreeResourceType.Gold))
        {
            goldTextUI.color = Color.red;
        }
    }
}
