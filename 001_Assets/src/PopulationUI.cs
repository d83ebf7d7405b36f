/*
 * Each frame shows residential slots, workers and free workers for the player's focused land mass.
 * FlashIdleWorkers briefly turns the free-worker figures red. The red holds for 0.4 seconds of
 * unscaled time, and then both texts ease back to white.
 */
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PopulationUI : MonoBehaviour
{
    private void Start()
    {
        this.animator = base.GetComponent<SlideAnim>();
        PopulationUI.inst = this;
    }

    private void Update()
    {
        // With no villager list for the focused land mass, the counts are left as they were.
        if (World.inst.GetVillagersForLandMass(Player.inst.FocusedLandMass) == null)
        {
            return;
        }
        this.totalResidentialTextUI.SetText("{0}", (float)Player.inst.TotalResidentialSlotsOnLandMass(Player.inst.FocusedLandMass));
        this.workerTextUI.SetText("{0}", (float)Player.inst.TotalWorkersOnFocusedLandMass());
        this.freeWorkerTextUI.SetText("{0}", (float)World.inst.AvailableWorkersOnLandMass(Player.inst.FocusedLandMass));
        // Unscaled time keeps the flash timing independent of Time.timeScale.
        float unscaledDeltaTime = Time.unscaledDeltaTime;
        this.freeWorkerTextColorRestoreDelay -= unscaledDeltaTime;
        if (this.freeWorkerTextColorRestoreDelay < 0f)
        {
            // Lerping by dt*10 moves about a sixth of the way per frame at 60 fps, so most of the
            // red is gone within roughly a quarter second.
            this.freeWorkerTextUI.color = Color.Lerp(this.freeWorkerTextUI.color, Color.white, unscaledDeltaTime * 10f);
            this.freeWorkerTextLabel.color = Color.Lerp(this.freeWorkerTextLabel.color, Color.white, unscaledDeltaTime * 10f);
        }
    }

    internal void FlashIdleWorkers()
    {
        this.freeWorkerTextUI.color = Color.red;
        this.freeWorkerTextLabel.color = Color.red;
        this.freeWorkerTextColorRestoreDelay = 0.4f;
    }

    private SlideAnim animator;

    public static PopulationUI inst;

    public TextMeshProUGUI workerTextUI;

    public TextMeshProUGUI freeWorkerTextUI;

    public TextMeshProUGUI freeWorkerTextLabel;

    public TextMeshProUGUI totalResidentialTextUI;

    public RegionNameUI regionName;

    private float freeWorkerTextColorRestoreDelay;
}
