/*
 * Spreads a happiness bonus from a building over nearby cells. While built, the bonus registers
 * itself in the influence data of every cell touching radiusMax. GetHappinessAt sums those entries
 * per happiness category, capping each category at the largest maximum among its contributors,
 * with strength falling from full inside radiusMin to 1 at radiusMax. DrawOverlay paints the same
 * falloff onto the terrain overlay, and the IOutputInfo members pass through to delegateOutputInfo
 * when one is set.
 */
using Assets.Code;
using I2.Loc;
using UnityEngine;

public class RadiusBonus : MonoBehaviour, Assets.Code.Interface.IOverlayUser, IOutputInfo
{
    public void Start()
    {
        // A happinessFunc assigned before Start is kept; otherwise the fixed Happiness field is
        // used.
        if (this.happinessFunc == null)
        {
            this.happinessFunc = new RadiusBonus.HappinessFunc(this.GetHappiness);
        }
        this.b = base.GetComponent<Building>();
    }

    private void OnBuilt()
    {
        // The center is cached here and on load, and SetInfluence uses it for both adding and
        // removing, so removal reaches the same cells as long as radiusMax is unchanged.
        this.center = base.GetComponent<Building>().Center();
        this.SetInfluence(true);
    }

    private void OnFinishedLoad()
    {
        this.center = base.GetComponent<Building>().Center();
        if (base.GetComponent<Building>().IsBuilt())
        {
            this.SetInfluence(true);
        }
    }

    private void OnDemolished()
    {
        this.SetInfluence(false);
    }

    private void OnWrecked()
    {
        this.SetInfluence(false);
    }

    // The cells within radiusMax list this bonus while it stands; GetHappinessAt reads them.
    private void SetInfluence(bool add)
    {
        World.inst.ForEachTileTouchingRadius(this.center, this.radiusMax, delegate(int x, int z, Cell cell)
        {
            if (add) World.inst.GetCellInfluenceDataClamped(x, z).radiusBonuses.Add(this);
            else World.inst.GetCellInfluenceDataClamped(x, z).radiusBonuses.Remove(this);
        });
    }

    public int GetMaximumHappiness()
    {
        return this.happinessFunc();
    }

    private int GetHappiness()
    {
        return this.Happiness;
    }

    public static int GetHappinessAt(int cx, int cz, out bool anyInfluence)
    {
        anyInfluence = false;
        // The scratch arrays are static and shared, with one slot for each of 18 categories, so
        // they are reset on every call.
        for (int i = 0; i < 18; i++)
        {
            RadiusBonus.MaxHappinessObserved[i] = 0;
            RadiusBonus.HappinessBonuses[i] = 0;
        }
        Vector3 p = new Vector3((float)cx + 0.5f, 0f, (float)cz + 0.5f);
        CellInfluence cellInfluenceDataClamped = World.inst.GetCellInfluenceDataClamped(cx, cz);
        // anyInfluence becomes true for any listed bonus, even one that is not built or open.
        for (int j = 0; j < cellInfluenceDataClamped.radiusBonuses.Count; j++)
        {
            RadiusBonus radiusBonus = cellInfluenceDataClamped.radiusBonuses[j];
            anyInfluence = true;
            if (radiusBonus.b.IsBuilt() && radiusBonus.b.IsOpen())
            {
                int num = (int)radiusBonus.happinessId;
                int maximumHappiness = radiusBonus.GetMaximumHappiness();
                // The cap is the largest maximum among the open contributors seen so far; two
                // churches of 5 at full strength give 10, which is clamped to 5.
                if (maximumHappiness > RadiusBonus.MaxHappinessObserved[num])
                {
                    RadiusBonus.MaxHappinessObserved[num] = maximumHappiness;
                }
                RadiusBonus.HappinessBonuses[num] += radiusBonus.GetRadialHappiness(p);
                if (RadiusBonus.HappinessBonuses[num] > RadiusBonus.MaxHappinessObserved[num])
                {
                    RadiusBonus.HappinessBonuses[num] = RadiusBonus.MaxHappinessObserved[num];
                }
            }
        }
        int num2 = 0;
        // The capped totals of all 18 categories are added together, so different categories
        // stack.
        for (int k = 0; k < 18; k++)
        {
            num2 += RadiusBonus.HappinessBonuses[k];
        }
        return num2;
    }

    public bool DoBonus()
    {
        // Buildings that need no workers count as active with none, while others need at least one
        // allocated.
        return this.b.IsBuilt() && this.b.IsOpen() && (this.b.WorkersForFullYield <= 0 || this.b.WorkersAllocated > 0);
    }

    public int GetRadialHappiness(Vector3 p)
    {
        if (!this.b.IsBuilt() || !this.b.IsOpen() || (this.b.WorkersForFullYield > 0 && this.b.WorkersAllocated <= 0))
        {
            return 0;
        }
        Vector3 b = this.center;
        float f = Mathff.DistXZ(b, p);
        // The fraction is clamped to 0..1, so strength is full inside radiusMin and 1 at or beyond
        // radiusMax. For example, radiusMin 5, radiusMax 15 and distance 10 give 0.5, and Lerp(1,
        // 5, 0.5) truncates to 3.
        float num = (this.radiusMax - f) / (this.radiusMax - this.radiusMin);
        return (int)Mathff.Lerp(1f, (float)this.happinessFunc(), Mathff.Clamp01(num));
    }

    string IOutputInfo.GetError()
    {
        if (this.delegateOutputInfo != null)
        {
            return this.delegateOutputInfo.GetError();
        }
        return null;
    }

    string IOutputInfo.GetUnit()
    {
        if (this.delegateOutputInfo != null)
        {
            return this.delegateOutputInfo.GetUnit();
        }
        return string.Empty;
    }

    string IOutputInfo.GetTitle()
    {
        if (this.delegateOutputInfo != null)
        {
            return this.delegateOutputInfo.GetTitle();
        }
        // Without a delegate, the title formats the fixed Happiness field, not happinessFunc.
        return string.Format(ScriptLocalization.ChurchTitle, this.Happiness);
    }

    string IOutputInfo.GetNum()
    {
        if (this.delegateOutputInfo != null)
        {
            return this.delegateOutputInfo.GetNum();
        }
        return string.Empty;
    }

    string IOutputInfo.GetExplanation(Assets.OutputTileUI tileOutput)
    {
        if (this.delegateOutputInfo != null)
        {
            return this.delegateOutputInfo.GetExplanation(tileOutput);
        }
        return string.Empty;
    }

    public bool ShowStaffDeficiencyMessage()
    {
        // Without a delegate, no staff warning is shown.
        return this.delegateOutputInfo != null && this.delegateOutputInfo.ShowStaffDeficiencyMessage();
    }

    public bool OverlayWhenPlacing
    {
        get
        {
            return true;
        }
    }

    public bool OverlayWhenSelected
    {
        get
        {
            return true;
        }
    }

    public void DrawOverlay(Vector3 origin)
    {
        if (!this.b)
        {
            return;
        }
        // The overlay alpha first collects summed coverage per cell, and the last pass converts it
        // to colours.
        TerrainGen.inst.ClearOverlay(false);
        Vector3 c = this.b.transform.position + this.b.LocalCenter();
        for (int i = 0; i < World.inst.GridWidth; i++)
        {
            for (int j = 0; j < World.inst.GridHeight; j++)
            {
                float num = 0f;
                CellInfluence cellInfluenceDataClamped = World.inst.GetCellInfluenceDataClamped(i, j);
                Cell cellData = World.inst.GetCellData(i, j);
                for (int k = 0; k < cellInfluenceDataClamped.radiusBonuses.Count; k++)
                {
                    RadiusBonus radiusBonus = cellInfluenceDataClamped.radiusBonuses[k];
                    // Only bonuses in this building's category are drawn.
                    if (radiusBonus.happinessId != this.happinessId)
                    {
                        continue;
                    }
                    if (radiusBonus.b == null)
                    {
                        continue;
                    }
                    Vector3 b = radiusBonus.b.transform.position + radiusBonus.b.LocalCenter();
                    float num2 = Mathff.DistXZ(b, cellData.Position);
                    // Inside radiusMin a bonus adds full coverage of 1, between the radii it adds
                    // a linear share such as 0.5 at the midpoint, and beyond radiusMax it adds
                    // nothing.
                    if (num2 < radiusBonus.radiusMin)
                    {
                        num += 1f;
                    }
                    else if (num2 < radiusBonus.radiusMax)
                    {
                        num += (radiusBonus.radiusMax - num2) / (radiusBonus.radiusMax - radiusBonus.radiusMin);
                    }
                }
                if (num >= 0f)
                {
                    TerrainGen.inst.SetOverlayPixelColor(i, j, new Color(0f, 0f, 0f, Mathff.Clamp01(num)));
                }
                else
                {
                    TerrainGen.inst.SetOverlayPixelColor(i, j, new Color(0f, 0f, 0f, 0f));
                }
            }
        }
        // The building under placement adds its own falloff on top, since its influence is
        // registered in cells only once it is built.
        if (this.b == GameUI.inst.CurrPlacementMode.GetHoverBuilding())
        {
            Vector3 pos = this.b.transform.position + this.b.LocalCenter();
            World.inst.ForEachTileTouchingRadius(pos, this.radiusMax, delegate(int x, int z, Cell cell)
            {
                float num3 = Mathff.DistXZ(pos, cell.Position);
                float num4 = TerrainGen.inst.GetOverlayPixelColor(x, z).a;
                if (num3 < this.radiusMin)
                {
                    num4 += 1f;
                }
                else if (num3 < this.radiusMax)
                {
                    num4 += (this.radiusMax - num3) / (this.radiusMax - this.radiusMin);
                }
                TerrainGen.inst.SetOverlayPixelColor(x, z, new Color(0f, 0f, 0f, Mathff.Clamp01(num4)));
            });
        }
        int happiness = this.Happiness;
        Color color = Player.inst.FullHappinessInfluence;
        Color color2 = Player.inst.NoHappinessInfluence;
        for (int l = 0; l < World.inst.GridWidth; l++)
        {
            for (int m = 0; m < World.inst.GridHeight; m++)
            {
                float a = TerrainGen.inst.GetOverlayPixelColor(l, m).a;
                // Cells with any coverage blend from NoHappinessInfluence to
                // FullHappinessInfluence by coverage clamped to 1; untouched cells keep the
                // cleared overlay.
                if (a > 0f)
                {
                    TerrainGen.inst.SetOverlayPixelColor(l, m, Color.Lerp(color2, color, Mathff.Clamp01(a)));
                }
            }
        }
        TerrainGen.inst.UpdateOverlayTextures();
        TerrainGen.inst.FadeOverlay(1f);
    }

    /// <summary>
    /// These hold per-category scratch state for GetHappinessAt, and 18 must cover every
    /// happinessId value in use.
    /// </summary>
    private static int[] MaxHappinessObserved = new int[18];

    private static int[] HappinessBonuses = new int[18];

    internal Building b;

    public int Happiness = 5;

    public float radiusMin = 15f;

    public float radiusMax = 15f;

    public Assets.OutputTileUI.InfoTileUiCategory happinessId;

    public IOutputInfo delegateOutputInfo;

    /// <summary>
    /// Supplies the value reported as the maximum; Start defaults it to returning Happiness.
    /// </summary>
    public RadiusBonus.HappinessFunc happinessFunc;

    internal Vector3 center;

    public delegate int HappinessFunc();
}
