/*
 * A library that builds up knowledge from 1 to a cap of 12, or 15 when a Great Library radius
 * bonus covers its cell. It gains one point per 100 s of tick time while open, built and staffed.
 * Start hands GetHappiness and this IOutputInfo to the RadiusBonus, so knowledge scaled by
 * staffing becomes nearby happiness and the info panel text. RefreshMaxHappiness sets the Great
 * Library flag on the first tick, after load, when built, and shortly after any building is added
 * or removed. Component references and that listener are set up in OnEnableInternal, and the
 * listener is removed on disable.
 */
using UnityEngine;
using Assets.Code;

using I2.Loc;

public class Library : Tickable, IOutputInfo
{
    Timer knowledgeGain = new Timer(100);

    private static int greatLibraryHash = "greatlibrary".GetHashCode();

    /// <summary>
    /// Starts at 1. Gains are clamped to [1, maxKnowledge], and only knowledge is persisted.
    /// </summary>
    internal int knowledge = 1;

    private bool firstUpdate = true;

    bool touchingGreatLibrary = false;

    RadiusBonus radBonus;

    WagePayer w;

    Building b;

    System.EventHandler<Player.OnBuildingAddRemove> listenEventHandler;

    string IOutputInfo.GetTitle()
    {
        return string.Format(ScriptLocalization.ChurchTitle, knowledge);
    }

    string IOutputInfo.GetExplanation(Assets.OutputTileUI tileOutput)
    {
        string res = string.Format(ScriptLocalization.LibraryExplanation, knowledge, maxKnowledge) + System.Environment.NewLine;

        float workerPercent = b.GetWorkerPercent();
        if (workerPercent > 0)
        {
            // The yearly wage is the gold wage times paydays per year, truncated to int for
            // display.
            float salaryPerPayday = w.GetGoldWage() * w.PaydaysPerYear();
            res += string.Format(ScriptLocalization.Wages, (int)salaryPerPayday);
        }

        if (touchingGreatLibrary)
        {
            res += "\n" + ScriptLocalization.LibraryMaxKnowledgeBonus;
        }

        return res;
    }

    string IOutputInfo.GetNum()
    {
        return string.Empty;
    }

    string IOutputInfo.GetUnit()
    {
        return string.Empty;
    }

    string IOutputInfo.GetError()
    {
        if (!w.CanPayWage())
        {
            return ScriptLocalization.LibraryNoGold;
        }
        return null;
    }

    bool IOutputInfo.ShowStaffDeficiencyMessage()
    {
        return true;
    }

    internal int maxKnowledge
    {
        get
        {
            // Losing the Great Library bonus lowers this cap, but knowledge is only reclamped on
            // the next gain. A value of 15 therefore stays until the next timer fire drops it to
            // 12.
            return touchingGreatLibrary ? 15 : 12;
        }
    }

    public void Start()
    {
        radBonus = GetComponent<RadiusBonus>();
        radBonus.delegateOutputInfo = this;
        radBonus.happinessFunc = new RadiusBonus.HappinessFunc(GetHappiness);
    }

    int GetHappiness() {
        // For example, half staffing (0.5) with knowledge 12 gives happiness 6. The cast truncates
        // toward zero.
        return (int)(b.GetWorkerPercent() * knowledge);
    }

    public override void OnEnableInternal()
    {
        w = GetComponent<WagePayer>();
        b = GetComponent<Building>();
        base.OnEnableInternal();
        // The handler is stored so the same delegate can be unregistered in OnDisableInternal.
        listenEventHandler = Player.inst.ListenForBuildingAddRemoveAny(BuildingAddRemove);
    }

    public override void OnDisableInternal()
    {
        base.OnDisableInternal();
        Player.inst.UnlistenForBuildingAddRemoveAny(listenEventHandler);
    }

    [System.Serializable]
    public class LibrarySaveData : SaveClass<Library, LibrarySaveData>
    {
        private int knowledge;

        public override LibrarySaveData Pack(Library obj)
        {
            knowledge = obj.knowledge;
            return this;
        }

        /// <summary>
        /// This writes onto the existing Library rather than creating one, so only knowledge is
        /// restored. The cap flag is recomputed through OnFinishedLoad.
        /// </summary>
        public override Library Unpack(Library obj)
        {
            obj.knowledge = knowledge;
            return obj;
        }
    }

    public void OnFinishedLoad() {
        RefreshMaxHappiness();
    }

    public void OnBuilt() {
        RefreshMaxHappiness();
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        // The first tick also refreshes the flag, covering libraries that receive neither OnBuilt
        // nor OnFinishedLoad.
        if (firstUpdate)
        {
            RefreshMaxHappiness();
            firstUpdate = false;
        }

        // Short-circuiting means the timer only advances while the library is open, built and
        // staffed, so closed or unstaffed time does not count toward the 100 s.
        if (b.IsOpen() && b.IsBuilt() && b.GetWorkerPercent() > 0f && knowledgeGain.Update(dt))
        {
            knowledge++;
            knowledge = Mathf.Clamp(knowledge, 1, maxKnowledge);
        }
    }

    void BuildingAddRemove(object sender, Player.OnBuildingAddRemove obj) {
        // The refresh is called by name after SRand.value seconds. This staggers the work when
        // many libraries react to the same building change.
        Invoke("RefreshMaxHappiness", SRand.value);
    }

    void RefreshMaxHappiness() {
        // The flag is cleared first, then set if any radius bonus affecting this cell is a Great
        // Library.
        touchingGreatLibrary = false;
        Cell cell = b.GetCell();
        CellInfluence cellInfluence = World.inst.GetCellInfluenceDataClamped(cell.x, cell.z);
        for (int i = 0; i < cellInfluence.radiusBonuses.Count; i++)
        {
            RadiusBonus other = cellInfluence.radiusBonuses[i];
            if (other.happinessId == Assets.OutputTileUI.InfoTileUiCategory.GreatLibrary)
            {
                touchingGreatLibrary = true;
                break;
            }
        }
    }
}
