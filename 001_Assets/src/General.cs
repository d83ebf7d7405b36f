/*
 * Charges a yearly wage for an army's general and shows the general's flag. Each tick a year
 * timer, started at a random phase, runs. When a year passes, or while a wage is still owed, it
 * tries to take the wage from the landmass owner of the army's team. A third missed year disbands
 * the army through GeneralUILarge.DisbandArmy. A player-owned general also gets a thought bubble
 * and log warnings. Separately, the flag is hidden while stacked structures on the cell rise above
 * the general.
 */
using UnityEngine;

public class General : Tickable
{
    public int wagePerYear = 5;
    ThoughtBubble warningBubble;
    public GameObject backgroundMesh;

    public GameObject flagPole;
    public GameObject flag;
    internal UnitSystem.Army army;
    internal int missedWage;

    void Start()
    {
        warningBubble = Instantiate(Player.inst.thoughtPrefab);
        warningBubble.anchorObj = transform;
        warningBubble.offset = new Vector3(0, 1, 0);
        warningBubble.scaleMod = 1f;
        warningBubble.SetVisible(false, true);
        warningBubble.SetImage(ThoughtBubble.ThoughtImage.Wage);
        // A random phase stops all generals from being charged on the same tick.
        yearTime = SRand.Range(0, Weather.inst.TimeInYear());
    }

    private void OnDestroy()
    {
        if (warningBubble)
        {
            Destroy(warningBubble.gameObject);
        }
    }

    public int YearlyWage(LandmassOwner owner)
    {
        if (Player.inst.hazardPay && owner == Player.inst.PlayerLandmassOwner)
        {
            // Hazard pay multiplies the wage only for the player's own owner; other teams always
            // pay the base wage.
            return wagePerYear * Player.inst.hazardPayMult;
        }
        return wagePerYear;
    }
    float yearTime;
    public override void Tick(float dt)
    {
        base.Tick(dt);
        yearTime += dt;
        // While missedWage is above zero this runs on every tick, so an owner in debt pays as soon
        // as it has enough gold, even mid-year.
        if (yearTime > Weather.inst.TimeInYear() || missedWage > 0)
        {
            LandmassOwner lo = World.GetLandmassOwnerByTeamId(army.teamId);
            if (YearlyWage(lo) > 0)
            {
                // Needs strictly more gold than the wage; for example, 5 gold against a wage of 5
                // does not pay.
                if (lo.Gold > YearlyWage(lo))
                {
                    lo.Gold -= YearlyWage(lo);
                    warningBubble.SetVisible(false, false);
                    missedWage = 0;
                }
                else if (yearTime > Weather.inst.TimeInYear())
                { // hasn't been paid in a year
                    missedWage += 1;
                    if (lo == Player.inst.PlayerLandmassOwner)
                    {
                        warningBubble.SetVisible(true, true);
                        if (missedWage >= 2)
                        {
                            warningBubble.SetImage(ThoughtBubble.ThoughtImage.WageCritical);
                            KingdomLog.TryLog("unpaidwage", I2.Loc.ScriptLocalization.SoldierNoWageQuitWarning, KingdomLog.LogStatus.Warning, 5f, this.gameObject);
                        }
                        if (missedWage >= 3)
                        {
                            KingdomLog.TryLog("unpaidwage2", I2.Loc.ScriptLocalization.SoldierNoWageQuit, KingdomLog.LogStatus.Warning, 5f, this.transform.position);
                        }
                    }
                    // Unlike the warnings, disbanding applies to every team, not just the player.
                    if (missedWage >= 3)
                    {
                        GeneralUILarge.DisbandArmy(army);
                    }
                }

                // The timer resets only at a year boundary, so a mid-year catch-up payment keeps
                // the original yearly schedule.
                if (yearTime > Weather.inst.TimeInYear())
                {
                    yearTime = 0;
                }
            }
        }
        float height = 0f;
        Cell cell = World.inst.GetCellDataClamped(transform.position);
        for (int i = 0; i < cell.OccupyingStructure.Count; ++i)
        {
            Building b = cell.OccupyingStructure[i];
            // Only stackable structures add height, a quarter of a unit per stack level.
            height += b.Stackable ? b.StackHeight * 0.25f : 0f;
        }

        // check if ferry
        bool show = height <= transform.position.y + 0.2f || !UnitSystem.inst.IsAlive(army) || cell.OccupyingStructure.Count <= 0 && cell.Type == ResourceType.Water;

        // The flag shows when the general stands on top of the stack, when the army is no longer
        // alive, or on an empty water cell, which the code treats as the ferry case.
        flag.SetActive(show);
        flagPole.SetActive(show);
    }

    private void LateUpdate()
    {
        if (backgroundMesh != null)
        {
            Vector3 temp = backgroundMesh.transform.position;
            // Keeps the background mesh's x and z but fixes its height to the group's general
            // position and clears its rotation each frame.
            temp.y = army.group.generalPos.y;
            backgroundMesh.transform.position = temp;
            backgroundMesh.transform.rotation = Quaternion.identity;
        }
    }
}
