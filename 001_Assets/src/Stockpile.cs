/*
 * Stores free resources in a set of slots, one per child of StackPositions. Each slot owns a
 * pre-built Stack for every resource type that has a prefab, but it holds only one type at a time,
 * recorded in Type, or None when empty. Deposit fills slots starting from the first, Collect
 * drains them starting from the last, and CalcSpaceRemaining rebuilds the stored, available and
 * max totals from the stack counts after each change. Villagers reserve units through MakeClaim
 * and ReleaseClaim, and those reservations are subtracted wherever stock is reported as
 * obtainable. desiredAmount caps how much the stockpile asks for. ManualInit must run first,
 * because it builds the slots that most methods walk.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using I2.Loc;

public class Stockpile :
        MonoBehaviour, Assets.Interface.IResourceStorage, Assets.Code.Interface.IResourceProvider, Assets.Code.Interface.IResourceOrderable, IOutputInfo {
    /// <summary>
    /// Indexed by resource type. OnInit reads an entry for every type below NumTypes, and a null
    /// entry means the slots get no stack for that type, so that type cannot be stored here.
    /// </summary>
    public Stack[] stackPrefabs = new Stack[9];      

    public Transform StackPositions;

    /// <summary>
    /// Units held per type, counted from the stacks by CalcSpaceRemaining.
    /// </summary>
    internal Assets.Code.ResourceAmount stored = new Assets.Code.ResourceAmount();
    /// <summary>
    /// Free room per type, summed over the slots that hold that type or nothing.
    /// </summary>
    internal Assets.Code.ResourceAmount available = new Assets.Code.ResourceAmount();
    StockpileStackData[] stackDatas;

    /// <summary>
    /// Total capacity per type, summed over the same slots as available.
    /// </summary>
    internal Assets.Code.ResourceAmount max = new Assets.Code.ResourceAmount();
    /// <summary>
    /// Cap on how much of each type this stockpile wants; SpaceAvailable, MaxStorage and Available
    /// all measure against it.
    /// </summary>
    Assets.Code.ResourceAmount desiredAmount;
    Building b;


    
    public bool showLockNonSurplus = false;

    public bool acceptsFreeResourceGatherers = true;

    [Serializable]
    public class StockpileSaveData:SaveClass<Stockpile, StockpileSaveData> {
        [OptionalField(VersionAdded = 2)]
        public Assets.Code.ResourceAmount filter;

        [OptionalField(VersionAdded = 3)]
        public Assets.Code.ResourceAmount desired;

        private stockPileStack[] stacks;
        private List<bool> nonSurplusPrivate;

        public override StockpileSaveData Pack(Stockpile s) {
            // Each slot is saved as a type plus a count. A slot is saved as None with 0 if it has
            // no data, no stack list, type None, or a stack list too short for its type.
            stacks = new stockPileStack[s.stackDatas.Length];
            for (int i = 0; i < stacks.Length; i++) {

                int amt = 0;
                var type = FreeResourceType.None;
                if (s.stackDatas[i] != null && s.stackDatas[i].stack != null && s.stackDatas[i].Type!=FreeResourceType.None && s.stackDatas[i].stack.Count>(int)s.stackDatas[i].Type ) {
                    type = s.stackDatas[i].Type;
                    if (s.stackDatas[i].stack[(int)type]!=null) {
                        amt = s.stackDatas[i].stack[(int)type].Count();
                    } else {
                        amt = 0;
                    }
                }

                stacks[i] = new stockPileStack {
                    type = type,
                    amount = amt
                };
            }
            desired = s.desiredAmount;

            nonSurplusPrivate = new List<bool>();
            for (int i = 0; i < s.nonSurplusPrivate.Length; i++) {
                nonSurplusPrivate.Add(s.nonSurplusPrivate[i] );
            }
            return this;
        }

        public override Stockpile Unpack(Stockpile s) {

            // Empties every slot before refilling, so units left from OnInit or an earlier load
            // are not added twice.
            s.ResetStacks();
            // Stops at the shorter of the saved and current slot counts, so saved slots beyond
            // this building's slots are dropped. Slots saved with zero stay None.
            for (int i = 0; i < stacks.Length && i < s.stackDatas.Length ; i++) {
                if (stacks[i].amount > 0) {
                    s.stackDatas[i].stack[(int)stacks[i].type].Add(stacks[i].amount);
                    s.stackDatas[i].Type = stacks[i].type;
                }
            }
            s.CalcSpaceRemaining();

            // Merges partly filled slots of the same type after the reload.
            s.Defrag();

            s.desiredAmount = desired;
            // A stockpile that takes no gatherers wants nothing, whatever the save held.
            if (!s.acceptsFreeResourceGatherers) s.desiredAmount = new Assets.Code.ResourceAmount();

            // Saves without this list load with every lock off.
            if (nonSurplusPrivate==null) { nonSurplusPrivate=new List<bool> (); }
            s.nonSurplusPrivate = new bool[9] ;
            for (int i = 0; i < nonSurplusPrivate.Count; i++) {
                s.nonSurplusPrivate[i] = nonSurplusPrivate[i];
            }
            return s;
        }

        /// <summary>
        /// OnDeserializing runs before the saved fields are read, so a save that lacks desired
        /// keeps the 900-per-type default from GetDefaultDesired.
        /// </summary>
        [OnDeserializing]
        void SetCountryRegionDefault(StreamingContext sc) {
            desired = Stockpile.GetDefaultDesired();
        }


        [System.Serializable]
        private struct stockPileStack {
            public FreeResourceType type;
            public int amount;
        }
    }
    public FreeResourceType[] acceptedResourceTypes = new FreeResourceType[] { FreeResourceType.Stone, FreeResourceType.Tree, FreeResourceType.Charcoal, FreeResourceType.IronOre, FreeResourceType.Tools, FreeResourceType.Armament };

    /// <summary>
    /// A linear scan of acceptedResourceTypes; AcceptsType and ProvidesType answer the same
    /// question in the same way.
    /// </summary>
    public bool IsOrderable( FreeResourceType type) {
        for (int i = 0; i < acceptedResourceTypes.Length; i++) {
            if (type == acceptedResourceTypes[i]) {
                return true;
            }
        }
        return false;
    }

    public FreeResourceType[] AcceptedResourceTypes => acceptedResourceTypes;

    public bool AcceptsType( FreeResourceType t) {
        for (int i = 0; i < acceptedResourceTypes.Length; i++) {
            if (acceptedResourceTypes[i] == t) {
                return true;
            }
        }
        return false;
    }

    public bool StoresTypePublic( FreeResourceType t) {
        return AcceptsType(t);
    }

    public bool ShowLockNonSurplus() { return showLockNonSurplus; }

    /// <summary>
    /// One list per type, with one entry per reserved unit, so a villager claiming three stone
    /// appears three times.
    /// </summary>
    List<Villager>[] peopleClaiming = new List<Villager>[9];
    public bool assignJobs = true;
    //If not in this list then they are acceptable to export freely
    //ie. stone, wood
    bool[] nonSurplusPrivate = new bool[9];

    public void Awake() {
        b = GetComponent<Building>();
    }

    /// <summary>
    /// Adds gatherer jobs until the building has WorkersForFullYield of them. It never removes
    /// surplus jobs, and it does nothing when assignJobs is false.
    /// </summary>
    void OnAddJobs(Building b) {
        if (assignJobs) {
            while (b.WorkersForFullYield > b.jobs.Count) {
                var job = new Assets.Code.Jobs.FreeResourceGathererJob(b, false);
                JobSystem.inst.AddNewJob(job);
                b.jobs.Add(job);
            }
        }
    }

    /// <summary>
    /// Needs stackDatas from OnInit. It removes every unit from every type's stack in each slot and
    /// marks the slot None.
    /// </summary>
    void ResetStacks() {
        for (int i = 0; i < stackDatas.Length; i++) {
            for (int ft = 0; ft < (int)FreeResourceType.NumTypes; ft++) {
                if (stackDatas[i].stack[ft] != null) {
                    stackDatas[i].stack[ft].Remove(stackDatas[i].stack[ft].Count());
                }
                stackDatas[i].Type = FreeResourceType.None;
            }
        }
    }

    public void ManualInit() {
        OnInit();
    }

    void OnInit() {


        for (int i = 0; i < peopleClaiming.Length; i++) {
            peopleClaiming[i] = new List<Villager>();
        }

        // One slot per child of StackPositions.
        stackDatas = new StockpileStackData[StackPositions.childCount];
        var n = 0;
            foreach (Transform t in StackPositions) {
            var stackData = new StockpileStackData();
            // The list index matches the resource type number, and a null is added where no prefab
            // exists, so stack[(int)t] picks type t's stack.
            for (int i = 0; i < (int)FreeResourceType.NumTypes; i++) {
                if (stackPrefabs[i]) {
                    // Every type's stack sits at the slot's origin, but only the one matching the
                    // slot's Type holds units.
                    var stack = (Stack)Instantiate(stackPrefabs[i], Vector3.zero, Quaternion.identity, t) ;
                    stack.transform.localPosition = Vector3.zero;
                    stackData.stack.Add(stack);
                } else {
                    stackData.stack.Add(null);
                }
                stackData.Type = FreeResourceType.None;                
            }
            stackDatas[n++] = stackData;
        }

        // The totals start empty and are rebuilt by CalcSpaceRemaining after the slots are reset.
        stored = new Assets.Code.ResourceAmount();
        ResetStacks();
        CalcSpaceRemaining();
        desiredAmount = GetDefaultDesired();
        if (!acceptsFreeResourceGatherers) desiredAmount = new Assets.Code.ResourceAmount();
    }

    /// <summary>
    /// Gives 900 for each of the six accepted types; no other type is set.
    /// </summary>
    public static Assets.Code.ResourceAmount GetDefaultDesired() {
        Assets.Code.ResourceAmount returnValue = new Assets.Code.ResourceAmount();
        returnValue.Add(FreeResourceType.Tree, 900);
        returnValue.Add(FreeResourceType.Stone, 900);
        returnValue.Add(FreeResourceType.Charcoal, 900);
        returnValue.Add(FreeResourceType.IronOre, 900);
        returnValue.Add(FreeResourceType.Tools, 900);
        returnValue.Add(FreeResourceType.Armament, 900);
        return returnValue;
    }

    void OnWrecked() {
        for (int sId = 0; sId < stackDatas.Length; sId++) {
            var type = stackDatas[sId].Type;
            // When the building is wrecked, only iron ore and stone are dropped as loose piles at
            // the stack's position through xz(); other stored types are not dropped.
            if (type == FreeResourceType.IronOre || type == FreeResourceType.Stone) {
                if (stackDatas[sId].stack[(int)type] != null &&
                    stackDatas[sId].stack[(int)type].Count() > 0) {
                    FreeResourceManager.inst.
                        GetAutoStackFor(type, stackDatas[sId].stack[(int)type].Count())
                        .transform.position =
                        stackDatas[sId].stack[(int)type].transform.position.xz();
                }
            }
        }
    }
   
    void OnDemolished() {
        for (int sId = 0; sId < stackDatas.Length; sId++) {
            var type = stackDatas[sId].Type;
            // On demolition every non-empty slot is dropped, whatever its type.
            if (type!=FreeResourceType.None && stackDatas[sId].stack[(int)type] != null &&
                stackDatas[sId].stack[(int)type].Count() > 0) {
                FreeResourceManager.inst.GetAutoStackFor(type, stackDatas[sId].stack[(int)type].Count())
                    .transform.position = stackDatas[sId].stack[(int)type].transform.position.xz() ;
            }
        }
    }

    /// <summary>
    /// For each type, walks the slots from the first and uses any slot already holding that type or
    /// empty, marking an empty one with the type. The return of Stack.Add is taken as the amount
    /// accepted. For example, with 7 stone, slot 0 holding stone with room for 3 and slot 1 empty,
    /// slot 0 takes 3 and slot 1 becomes Stone and takes 4. Whatever does not fit stays in
    /// resources for the caller.
    /// </summary>
    public void Deposit(ref Assets.Code.ResourceAmount resources) {
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++) {
            var t = (FreeResourceType)i;
            for (int stackId = 0; stackId < stackDatas.Length && resources.Get(t) > 0; stackId++) {
                var stockpileStackData = stackDatas[stackId];
                if (stockpileStackData.Type == t || stockpileStackData.Type == FreeResourceType.None) {
                    stockpileStackData.Type = t;
                    if (stockpileStackData.stack[(int)t] != null) {
                        var cap = stockpileStackData.stack[(int)t].Add(resources.Get(t));                        
                        stored.Add(t, cap); resources.Add(t, -cap);
                    }
                }
            }
        }
        CalcSpaceRemaining();
    }

    /// <summary>
    /// Drains from the last slot backwards, so later slots empty first and earlier ones stay full
    /// for Deposit. A slot that reaches zero goes back to None and can then take any type.
    /// </summary>
    void Collect(Assets.Code.ResourceAmount resources) {
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++) {
            var t = (FreeResourceType)i;
            for (int stackId = stackDatas.Length - 1; stackId >= 0 && resources.Get(t) > 0; stackId--) {
                var stockpileStackData = stackDatas[stackId];
                if (stockpileStackData.Type == t) {
                    var cap = stockpileStackData.stack[(int)t].Remove(resources.Get(t));
                    if (stockpileStackData.stack[(int)t].Count() == 0) {
                        stockpileStackData.Type = FreeResourceType.None;
                    }
                    stored.Add(t, -cap); resources.Add(t, -cap);
                }
            }
        }
        CalcSpaceRemaining();
    }

    /// <summary>
    /// Recomputes everything from scratch. An empty slot counts toward available and max of every
    /// type at once, so two empty slots of capacity C each show 2C free for stone and also 2C for
    /// wood, though each slot can hold only one type.
    /// </summary>
    public void CalcSpaceRemaining() {
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++) {
            var t = (FreeResourceType)i;
            available.Set(t, 0); stored.Set(t, 0); max.Set(t, 0);
            for (int stackId = 0; stackId < stackDatas.Length; stackId++) {
                if (stackDatas[stackId].Type == t || stackDatas[stackId].Type == FreeResourceType.None) {
                    var stack = stackDatas[stackId].stack[(int)t];
                    // Unity's object test skips types that have no stack in this slot.
                    if (stack) {
                        available.Add(t, stack.MaxCapacity() - stack.Count());
                        stored.Add(t, stack.Count());
                        max.Add(t, stack.MaxCapacity());}
                }
            }
        }
    }

    /// <summary>
    /// Physical room, limited by how far stored is below desired. For example, 500 free, desired
    /// 900 and stored 600 give min(500, 300) = 300. The result is negative when stored exceeds
    /// desired.
    /// </summary>
    public Assets.Code.ResourceAmount SpaceAvailable() {
        var amount = new Assets.Code.ResourceAmount();
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++) {
            var t = (FreeResourceType)i;
            amount.Set(t, Mathff.Min(available.Get(t), desiredAmount.Get(t) - stored.Get(t) ));
        }
        return amount;
    }

    public int SpaceAvailable(FreeResourceType t) {
        return Mathff.Min(available.Get(t), desiredAmount.Get(t) - stored.Get(t));
    }

    Assets.Code.ResourceAmount Assets.Interface.IResourceStorage.MaxStorage() {
        var amount = new Assets.Code.ResourceAmount();
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++) {
            var t = (FreeResourceType)i;
            // Capacity reported to others never exceeds the desired cap.
            amount.Set(t, Mathff.Min(max.Get(t), desiredAmount.Get(t)));
        }
        return amount;
    }

    Assets.Code.ResourceAmount Assets.Interface.IResourceStorage.StoredPublicResources() {       
        ///the stored resources cannot be seen if they are already claimed               
        var totalClaims = stored;
        // For example, 10 stone stored with 3 stone claims reports 7.
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++) {
            totalClaims.Add( (FreeResourceType)i, -peopleClaiming[i].Count);
        }
        return totalClaims;
    }

    public UnityEngine.Vector3 DropOffLocation(FreeResourceType type) {
        return GetComponent<Building>().Center();        
    }

    public UnityEngine.Vector3 Position(FreeResourceType t) {
        return GetComponent<Building>().Center();
    }

    void Assets.Interface.IResourceStorage.RemoveResources(Assets.Code.ResourceAmount amount) {
        Collect(amount);
    }

    bool Assets.Interface.IResourceStorage.HasResources(Assets.Code.ResourceAmount amount) {
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++) {
            var t = (FreeResourceType)i;
            // Every type must have enough unclaimed units; a single short type makes the whole
            // request fail.
            if (stored.Get(t) - peopleClaiming[i].Count < amount.Get(t)) {
                return false;
            }
        }
        return true;
    }

    public bool GetNonSurplusPrivate(FreeResourceType t) { return nonSurplusPrivate[(int)t];  }
    public void SetNonSurplusPrivate(FreeResourceType t, bool val) { nonSurplusPrivate[(int)t] = val; }

    bool Assets.Code.Interface.IResourceProvider.ConsiderAsPrimary(FreeResourceType type) {
        // True for every type except wheat.
        return type != FreeResourceType.Wheat;
    }

    public bool Available(FreeResourceType type) {
        // For a locked type, stored 950, desired 900 and 10 claims leave 50, which is more than
        // 10, so the type is available; with 60 claims it is not. For an unlocked type, any
        // unclaimed unit counts.
        if (nonSurplusPrivate[(int)type]) {
            return stored.Get(type) - desiredAmount.Get(type) > peopleClaiming[(int)type].Count;
        } else {
            return stored.Get(type) > peopleClaiming[(int)type].Count;
        }
    }

    public int LandMass() {
        return GetComponent<Building>().GetCell().landMassIdx;
    }

    public Assets.FreeResource ProvideResource(FreeResourceType type) {
        // Takes one unit out of the slots and spawns it as a loose resource at the building
        // center, on the building's land mass.
        Collect(Assets.Code.ResourceAmount.Make(type, 1));
        return FreeResourceManager.inst.GetPrefabFor(type).
            CreateResource(Position(type), LandMass());
    }

    public bool ProvidesType(FreeResourceType t) {
        for (int i = 0; i < acceptedResourceTypes.Length; i++) {
            if (acceptedResourceTypes[i] == t) {
                return true;
            }
        }
        return false;
    }

    public int MakeClaim(FreeResourceType forType, int count, Villager claimer) {
        // Grants at most the unclaimed units: stored 5, already claimed 3 and a request for 4 give
        // 2. If claims exceed stored, the negative difference is returned and nothing is added.
        var unclaimed = stored.Get(forType) - peopleClaiming[(int)forType].Count;
        var realCount = Mathf.Min(unclaimed, count);
        for (int i = 0; i < realCount; i++) {
            peopleClaiming[(int)forType].Add(claimer);
        }
        return realCount;
    }

    public void ReleaseClaim(FreeResourceType forType, Villager claimer) {
        // Drops every entry of this claimer for the type; i-- rechecks the index that RemoveAt
        // shifted the next entry into.
        for (int i = 0; i < peopleClaiming[(int)forType].Count; i++) {
            if (peopleClaiming[(int)forType][i] == claimer) {
                peopleClaiming[(int)forType].RemoveAt(i);
                i--;
            }
        }
    }

    public Assets.Code.ResourceAmount DesiredResources {
        get => desiredAmount;
        set => desiredAmount = value;
    }

    public bool ShowOrderUI() => acceptsFreeResourceGatherers;

    void Defrag() {
        // For each partly filled slot, pulls units from other partly filled slots of the same type
        // until it is full. For example, 3/10 and 4/10 become 7/10 plus an empty slot set to None.
        // Full slots are skipped on both sides.
        for (int i = 0; i < stackDatas.Length; i++) {
            StockpileStackData s1 = stackDatas[i];
            if (s1.Type == FreeResourceType.None) continue;

            var stack1 = s1.stack[(int)s1.Type];
            if (stack1 == null) continue;

            if (stack1.Count() >= stack1.maxStackCount) continue;

            for (int j = 0; j < stackDatas.Length; j++) {
                if (i == j) continue;
                if (stackDatas[j].Type != s1.Type) continue;

                var stack2 = stackDatas[j].stack[(int)stackDatas[j].Type];
                if (stack2 == null) continue;

                if (stack2.Count() >= stack2.maxStackCount) continue;

                var max1 = stack1.maxStackCount - stack1.Count();
                var c = stack2.Remove(max1);
                stack1.Add(c);

                if (stack2.Count() == 0) {
                    stackDatas[j].Type = FreeResourceType.None;
                }
            }
        }
    }

    /// <summary>
    /// The output-info members supply no text: title and explanation are empty, and number, unit
    /// and error are null.
    /// </summary>
    public string GetTitle() {
        return string.Empty;
    }
    public string GetNum() {
        return null;
    }

    public string GetExplanation(Assets.OutputTileUI outputTile) {
        return string.Empty;
    }

    public string GetUnit() {
        return null;
    }
    public string GetError() {
        return null;
    }

    public bool ShowStaffDeficiencyMessage() => true;
}
