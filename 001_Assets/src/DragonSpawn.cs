/*
 * Runs the dragon attack cycle. It counts down attack years on season changes and spawns baby and
 * mama dragons with action lists scaled by population, difficulty and past attacks, then tracks
 * them in currentDragons. Update removes finished dragons. When the last one is gone, it picks the
 * next countdown and may raise escalation, the extra number of dragons in later attacks. Awake
 * publishes inst, Start subscribes to Weather, and while any dragon is alive season changes do
 * nothing, so the countdown pauses during an attack. The nested save class writes and restores the
 * counters and each live dragon.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using I2.Loc;

public class DragonSpawn : MonoBehaviour, ICamTrackable
{
    /// <summary>
    /// Worker count that gates attacks and sets the population tiers in the spawn methods: 130,
    /// 195, 260, 325, 390 and 455 workers.
    /// </summary>
    private int startSpawningPopulationThreshold = 65;

    public GameObject dragonLevel1Prefab;
    public GameObject dragonLevel2Prefab;
    public List<DragonController> currentDragons;

    public static DragonSpawn inst;

    public int yearsUntilNextAttack;
    public int totalYearsUntilNextAttack; // used to recalculate a new value of yearsUntilNextAttack if the dragon killed the peasants before the player
    public int totalDragonAttacks;

    /// <summary>
    /// Added to the base count of 1 dragon per attack. It rises only through the clearing rule in
    /// Update.
    /// </summary>
    private int escalation;

    /// <summary>
    /// Per-attack counters, reset when an attack starts. Only when they are equal does the attack
    /// count as fully cleared.
    /// </summary>
    private int dragonsSpawnedForAttack;
    private int dragonsKilledForAttack;

    /// <summary>
    /// Makes escalation rise only on every second fully cleared attack: the first clear sets it,
    /// the next one spends it.
    /// </summary>
    private bool consumeDeferredEscalation;

    private int MinAttackYearSpan = 9;
    private int MaxAttackYearSpan = 11;

    public Assets.FreeResource dragonMeat;

    private int peasantsKilled;
    /// <summary>
    /// Counts down on scaled time. NotePeasantKilled restarts it, so kills close together are
    /// reported as one log line.
    /// </summary>
    private float peasantKilledTimer;

    public int viewIdx;

    DragonController lastTracked;

    /// <summary>
    /// Finds the tracked dragon's index, steps by dir and wraps at both ends. With 3 dragons and
    /// index 2, dir 1 goes to 0. If the tracked dragon is not in the list, or is null, tracking is
    /// cleared and GetDesiredTrackingPos falls back to the first dragon.
    /// </summary>
    public void LookAtNextDragon(int dir)
    {
        for (int i = 0; i < currentDragons.Count; i++)
        {
            DragonController d = currentDragons[i];
            if (d == lastTracked)
            {
                int nextDragonIdx = i + dir;
                if (nextDragonIdx >= currentDragons.Count)
                    nextDragonIdx = 0;
                if (nextDragonIdx < 0)
                    nextDragonIdx = currentDragons.Count - 1;

                if (nextDragonIdx >= 0 && nextDragonIdx < currentDragons.Count)
                {
                    lastTracked = currentDragons[nextDragonIdx];
                    return;
                }
            }
        }
        lastTracked = null;
    }

    Vector3 ICamTrackable.GetDesiredTrackingPos()
    {
        if (lastTracked != null)
            return lastTracked.transform.position;

        // Returns on the first element, so this picks and remembers the first live dragon. With no
        // dragons the camera targets the player's keep.
        for (int i = 0; i < currentDragons.Count; i++)
        {
            DragonController d = currentDragons[i];
            lastTracked = d;
            return d.transform.position;
        }
        return Player.inst.keep.transform.position;
    }

    private void Awake()
	{
		inst = this;
    }

    void Start()
    {
        Weather.inst.OnSeasonChange += OnSeasonChange;
		GameUI.inst.nextDragonUI.RefreshVisibility();
    }

	public bool AllowSpawning()
	{
		// Needs strictly more than 65 workers, while the first-attack branch in OnSeasonChange
		// accepts exactly 65.
		return Player.inst.Workers.Count > startSpawningPopulationThreshold && Player.inst.IsCreativeModeOptionOn(Player.CreativeOptions.DragonAttacks);
	}
    
    public void ResetTimer()
    {
        // Restores the countdown to the span last chosen in Update, or to 1 after Reset.
        yearsUntilNextAttack = totalYearsUntilNextAttack;
		GameUI.inst.nextDragonUI.RefreshVisibility();
    }



	private void OnSeasonChange(object sender, Weather.SeasonChangeArgs e)
	{
		GameUI.inst.nextDragonUI.RefreshVisibility();
		// Easy difficulty, or attacks turned off, skips the whole schedule. That includes the
		// countdown, which then never decreases.
		if (Player.inst.difficulty == Player.Difficulty.Easy || !Player.inst.IsCreativeModeOptionOn(Player.CreativeOptions.DragonAttacks))
			return;

        if (currentDragons.Count > 0)
            return;

        dragonsSpawnedForAttack = 0;
        dragonsKilledForAttack = 0;

        // The first attack can happen in any season. It is a single visiting baby with harmless
        // moves only.
        if (Player.inst.Workers.Count >= startSpawningPopulationThreshold && totalDragonAttacks == 0) //start with an attack
        {
            SpawnBabyDragonToVisit(DragonController.NewEntryExitPoint());
            totalDragonAttacks++;
        }
        else if (e.season == Weather.Season.Spring && Player.inst.Workers.Count > startSpawningPopulationThreshold)
        {
            // The countdown drops once per spring, so it counts years. It only triggers at 0 or
            // below.
            if (yearsUntilNextAttack <= 0)
            {
                totalDragonAttacks++;
                Vector3 entry = DragonController.NewEntryExitPoint();
                int chanceMom = 75;

                // Example: escalation 3 gives 4 dragons. If the mama roll succeeds, the mama uses
                // 3 and a baby uses the last 1. If it fails, a baby leaves 3, and the next loop
                // may roll a mama.
                int dragonCt = Mathff.Clamp(1 + escalation, 1, 15);

                while (dragonCt > 0)
                {
                    // Needs at least 3 left and a roll under chanceMom. The chance halves after
                    // each mama (75, 37, 18), so several mamas in one attack become unlikely.
                    if (dragonCt >= 3 && SRand.Range(0, 100) < chanceMom)
                    {
                        SpawnMamaDragon(entry + new Vector3(SRand.Range(-4, 4), 0, SRand.Range(-4, 4)));
                        dragonCt -= 3;
                        chanceMom /= 2;
                    }

                    // A baby follows every pass, even right after a mama. A count of 3 with a
                    // successful mama roll therefore spawns a mama and a baby.
                    SpawnBabyDragon(entry + new Vector3(SRand.Range(-4, 4), 0, SRand.Range(-4, 4)));
                    dragonCt--;
                }
            }
            else
            {
                yearsUntilNextAttack--;
            }
        }
    }

    public void Reset()
    {
        // Gives a zero countdown with a stored span of 1, and destroys every live dragon object
        // before the list is emptied.
        yearsUntilNextAttack = 0;
        totalYearsUntilNextAttack = 1;
        totalDragonAttacks = 0;
        dragonsKilledForAttack = 0;
        escalation = 0;
        for (int i = 0; i < currentDragons.Count; i++)
        {
            GameObject.Destroy(currentDragons[i].gameObject);
        }
        currentDragons.Clear();
    }

    void Update()
	{
		peasantKilledTimer -= Time.deltaTime;
		if(peasantKilledTimer < 0 && peasantsKilled > 0)
		{
			KingdomLog.TryLog("dragonkill", string.Format(ScriptLocalization.DragonKilledPeasants, peasantsKilled), 
			                  KingdomLog.LogStatus.Warning);
			peasantsKilled = 0;
		}

        // Removing while iterating forward, then doing i--, keeps the element that shifts into
        // slot i from being skipped.
        for (int i = 0; i < currentDragons.Count; i++)
        {
            if (currentDragons[i].IsCompleted())
            {

                // A dragon that finishes with HP above zero left on its own and does not count as
                // killed.
                if (currentDragons[i].dragon.HP() <= 0)
                    dragonsKilledForAttack++;

                // Clears tracking first so the camera never follows a destroyed object.
                if (lastTracked == currentDragons[i])
                {
                    lastTracked = null;
                }
                GameObject.Destroy(currentDragons[i].gameObject);
                currentDragons.Remove(currentDragons[i]);
				GameUI.inst.nextDragonUI.RefreshVisibility();
                i--;

                if (currentDragons.Count == 0) //last one
                {
                    // Both bounds shrink by one for every two attacks but never fall below 7.
                    // Example: 4 attacks gives Range(7, 9). From 8 attacks on, both bounds are 7.
                    int yearMin = Mathff.Clamp(MinAttackYearSpan - (totalDragonAttacks / 2), 7, MaxAttackYearSpan);
                    int yearMax = Mathff.Clamp(MaxAttackYearSpan - (totalDragonAttacks / 2), 7, MaxAttackYearSpan);
                    yearsUntilNextAttack = SRand.Range(yearMin, yearMax);
                    if (Player.inst.difficulty == Player.Difficulty.Easy)
                    {
                        // Easy adds half, rounded down, so 8 becomes 12.
                        yearsUntilNextAttack = yearsUntilNextAttack + (yearsUntilNextAttack / 2);
                    }
                    totalYearsUntilNextAttack = yearsUntilNextAttack;

                    //to stop the player from farming dragons by killing 1,
                    if (dragonsSpawnedForAttack == dragonsKilledForAttack)
                    {
                        if (consumeDeferredEscalation)
                        {
                            // Hard adds 2 per step and other difficulties add 1. Only fully
                            // cleared attacks count toward it.
                            escalation += (Player.inst.difficulty == Player.Difficulty.Hard) ? 2 : 1;
                            consumeDeferredEscalation = false;
                        }
                        else
                        {
                            consumeDeferredEscalation = true;
                        }
                    }
                }
            }
        }
    }

    public void SpawnMamaDragon()
    {
        SpawnMamaDragon(DragonController.NewEntryExitPoint());
    }
    /// <summary>
    /// Mama dragons use the level 2 prefab with hp 900 and maxStay 600. Every mama starts with one
    /// harmless move, one burning line and one burning move. A burning line is added above 260
    /// workers and another above 455. On Hard, a burning move is added above 325 and a burning line
    /// above 390.
    /// </summary>
    public void SpawnMamaDragon(Vector3 start)
    {
        dragonsSpawnedForAttack++;
        bool isHard = Player.inst.difficulty == Player.Difficulty.Hard;


        List<DragonController.DragonState> actions = new List<DragonController.DragonState>();
        actions.Add(DragonController.DragonState.HarmlessMoveAction);
        actions.Add(DragonController.DragonState.BurnLineAction);
        actions.Add(DragonController.DragonState.BurnMoveAction);

        if (Player.inst.Workers.Count > startSpawningPopulationThreshold * 4)
            actions.Add(DragonController.DragonState.BurnLineAction);

        if (isHard)
        {
            if (Player.inst.Workers.Count > startSpawningPopulationThreshold * 5)
                actions.Add(DragonController.DragonState.BurnMoveAction);

            if (Player.inst.Workers.Count > startSpawningPopulationThreshold * 6)
                actions.Add(DragonController.DragonState.BurnLineAction);
        }

        if (Player.inst.Workers.Count > startSpawningPopulationThreshold * 7)
            actions.Add(DragonController.DragonState.BurnLineAction);

        // Runs after the list is built, so statue visits replace attack steps and never add extra
        // ones.
        SetupExamineStatue(actions);

        DragonController dragon = (GameObject.Instantiate(dragonLevel2Prefab) as GameObject).GetComponent<DragonController>();
        Spawn(dragon, start, actions, 10*60, 15*60, 3.0f, 4.0f, 1);
    }

    public void SpawnBabyDragon()
    {
        SpawnBabyDragon(DragonController.NewEntryExitPoint());
    }

    public void SpawnBabyDragon(Vector3 start)
    {
        // Mamas and babies are both counted, so every dragon decides whether an attack was fully cleared.
        dragonsSpawnedForAttack++;

        bool isHard = Player.inst.difficulty == Player.Difficulty.Hard;


        List<DragonController.DragonState> actions = new List<DragonController.DragonState>();
        // Example: Hard, 300 workers, 6 past attacks gives 1 + 1 + 2 + 1 = 5 burning moves, before
        // any statue swaps.
        actions.Add(DragonController.DragonState.BurnMoveAction);

        if (Player.inst.Workers.Count > startSpawningPopulationThreshold * 2)
        {
            // Because this is an else-if, a Hard game with one or no attacks falls through to the
            // stricter check of more than 2 attacks.
            if (isHard && totalDragonAttacks > 1)
                actions.Add(DragonController.DragonState.BurnMoveAction);
            else if (totalDragonAttacks > 2)
                actions.Add(DragonController.DragonState.BurnMoveAction);
        }

        if (Player.inst.Workers.Count > startSpawningPopulationThreshold * 3)
        {
            if (isHard && totalDragonAttacks > 3)
            {
                actions.Add(DragonController.DragonState.BurnMoveAction);
                actions.Add(DragonController.DragonState.BurnMoveAction);
            }
            else if (totalDragonAttacks > 5)
                actions.Add(DragonController.DragonState.BurnMoveAction);
        }

        if (Player.inst.Workers.Count > startSpawningPopulationThreshold * 4 && isHard && totalDragonAttacks > 5) {
            actions.Add(DragonController.DragonState.BurnMoveAction);
        }

        SetupExamineStatue(actions);

        DragonController dragon = (GameObject.Instantiate(dragonLevel1Prefab) as GameObject).GetComponent<DragonController>();
        Spawn(dragon, start, actions, 10 * 60, 8 * 60, 2.0f, 3.0f, 1);
    }

    private void SetupExamineStatue(List<DragonController.DragonState> actions)
    {
        // Buildings are looked up by the hash of their type name. The number of statue visits
        // rises with every two statues.
        ArrayExt<Building> statueSams = Player.inst.GetBuildingList("statue_sam".GetHashCode());
        
        if (statueSams.Count > 0)
        {
            int maxViews = SRand.Range(1, 1 + statueSams.Count / 2);
            for (int i = 0; i < maxViews; i++)
            {
                // first entry is a free roll, future entries require passing some kind of luck
                int luck = SRand.Range(0, 100);
                if (i == 0 || luck < 30)
                {
                    // Slots are drawn with repeats allowed, so two successful rolls can hit the
                    // same step. The list length never changes.
                    int slot = SRand.Range(0, actions.Count);
                    actions[slot] = DragonController.DragonState.CircleStatue;
                }
            }
        }
    }

    /// <summary>
    /// Builds the opening visit: three harmless moves with no statue swaps, on baby stats. It still
    /// counts as spawned for the clearing rule.
    /// </summary>
    public void SpawnBabyDragonToVisit(Vector3 start)
    {
        dragonsSpawnedForAttack++;


        List<DragonController.DragonState> actions = new List<DragonController.DragonState>();
        actions.Add(DragonController.DragonState.HarmlessMoveAction);
        actions.Add(DragonController.DragonState.HarmlessMoveAction);
        actions.Add(DragonController.DragonState.HarmlessMoveAction);

        DragonController dragon = (GameObject.Instantiate(dragonLevel1Prefab) as GameObject).GetComponent<DragonController>();
        Spawn(dragon, start, actions, 10 * 60, 8 * 60, 2.0f, 3.0f, 1);
    }

    public void Spawn(DragonController dragon, Vector3 start, List<DragonController.DragonState> actions, int maxStay,int hp, float normalFly, float retreatFly, float strengthScaler)
    {
        // Activated before Init. Adding the dragon to currentDragons is what makes Update, the
        // viewer and camera tracking see it.
        dragon.gameObject.SetActive(true);
        dragon.Init(start, hp, actions, maxStay, normalFly, retreatFly, strengthScaler);
        currentDragons.Add(dragon);
    }

    public DragonController ClosestDragon(Vector3 pos)
    {
        DragonController closest = null;
        float closestDist = float.PositiveInfinity;
        foreach (DragonController d in currentDragons)
        {
            // Dragons in the Dead state are skipped. Returns null when none are left.
            if (d.GetState() == DragonController.DragonState.Dead)
                continue;

            float dist = Vector3.Distance(d.transform.position, pos);
            if (dist < closestDist)
            {
                closestDist = dist;
                closest = d;
            }
        }
        return closest;
    }

    [System.Serializable]
    public class DragonSpawnSaveData : SaveClass<DragonSpawn, DragonSpawnSaveData>
    {
        public int yearsUntilNextAttack;
        public int totalDragonAttacks;
        public DragonController.DragonControllerSaveData[] dragonSaves;

        /// <summary>
        /// Fields marked as added in version 2 deserialize to 0 or false when read from older
        /// saves.
        /// </summary>
        [OptionalField(VersionAdded = 2)]
        public int dragonsSpawnedForAttack;
        [OptionalField(VersionAdded = 2)]
        public int dragonsKilledForAttack;
        [OptionalField(VersionAdded = 2)]
        public int escalation;
        [OptionalField(VersionAdded = 2)]
        public int totalYearsUntilNextAttack;
        [OptionalField(VersionAdded = 2)]
        public bool consumeDeferredEscalation;


        public override DragonSpawnSaveData Pack(DragonSpawn d)
        {
            yearsUntilNextAttack = d.yearsUntilNextAttack;
            totalDragonAttacks = d.totalDragonAttacks;

            totalYearsUntilNextAttack = d.totalYearsUntilNextAttack;
            consumeDeferredEscalation = d.consumeDeferredEscalation;

            escalation = d.escalation;

            dragonsSpawnedForAttack = d.dragonsSpawnedForAttack;
            dragonsKilledForAttack = d.dragonsKilledForAttack;

            // Packs one entry per live dragon, in list order.
            dragonSaves = new DragonController.DragonControllerSaveData[d.currentDragons.Count];
            for(int i = 0; i < d.currentDragons.Count; i++)
            {
                dragonSaves[i] = new DragonController.DragonControllerSaveData().Pack(d.currentDragons[i]);
            }
            return this;
        }

        public override DragonSpawn Unpack(DragonSpawn d)
        {
            d.consumeDeferredEscalation = consumeDeferredEscalation;

            d.yearsUntilNextAttack = yearsUntilNextAttack;
            d.totalDragonAttacks = totalDragonAttacks;
            d.totalYearsUntilNextAttack = totalYearsUntilNextAttack;

            // A stored span of 0 comes from a save without that field, so it is rebuilt as the
            // saved countdown plus one.
            if(d.totalYearsUntilNextAttack == 0)
            {
                d.totalYearsUntilNextAttack = yearsUntilNextAttack + 1;
            }

            d.escalation = escalation;

            d.dragonsSpawnedForAttack = dragonsSpawnedForAttack;
            d.dragonsKilledForAttack = dragonsKilledForAttack;

            d.currentDragons.Clear();
            for (int i = 0; i < dragonSaves.Length; i++)
            {
                DragonController dragon;
                DragonController.DragonControllerSaveData save = dragonSaves[i];
                // The saved dragon type picks the prefab to build before the saved state is
                // applied. An unknown type logs an error and uses the baby prefab.
                switch(save.type)
                {
                    case DragonController.DragonType.Dragon:
                        dragon = (GameObject.Instantiate(d.dragonLevel1Prefab) as GameObject).GetComponent<DragonController>();
                        break;
                    case DragonController.DragonType.BigDragon:
                        dragon = (GameObject.Instantiate(d.dragonLevel2Prefab) as GameObject).GetComponent<DragonController>();
                        break;
                    default:
                        Debug.LogError("Default case hit for dragon type");
                        dragon = (GameObject.Instantiate(d.dragonLevel1Prefab) as GameObject).GetComponent<DragonController>();
                        break;
                }
                save.Unpack(dragon);
                d.currentDragons.Add(dragon);
            }

            GameUI.inst.nextDragonUI.RefreshVisibility();

            return d;
        }

    }

    internal void NotePeasantKilled()
    {
        peasantsKilled++;
        // Each kill restarts the 15 second window, so Update logs only after 15 quiet seconds and
        // reports the total.
        peasantKilledTimer = 15f;
    }
}
