/*
 * Feeds a building on wheat and turns that into a happiness value for the attached RadiusBonus. A
 * gatherer job registered in OnAddJobs delivers wheat through the IResourceStorage Deposit path,
 * and Tick eats two units on each 20-second timer expiry via TryConsumeFood. The provideHappiness
 * flag ties the two together: a failed meal makes GetHappiness return 0 until a later tick eats.
 * OnInit must run before any member that reads the building reference.
 */
using UnityEngine;
using Assets.Code;
using Assets.Code.Jobs;
using I2.Loc;

public class Tavern : Tickable, IOutputInfo, Assets.Interface.IResourceStorage {
    public int baseHappiness = 5; //a happiness bonus given within the radius of buildings of this type
    int skillBonusHappiness = 2; //a bonus given to if building has a worker with a skill chosen for this building
    internal float radiusMin = 3f;
    internal float radiusMax = 9f;

    Timer foodTimer = new Timer(20f);
    int foodPerEat = 2;
    bool provideHappiness = true;
    public Assets.Code.ResourceAmount resourceStorageMax;
    Assets.Code.ResourceAmount resourcesStored = new Assets.Code.ResourceAmount();

    float timeWithNoPrereqs = 0f;
    Building b;
    RadiusBonus radBonus;

    void Assets.Interface.IResourceStorage.Deposit(ref Assets.Code.ResourceAmount resources) {
        // The wheat in each deposit is also counted toward the player's tavern food consumption on
        // this building's land mass.
        Player.inst.GetCurrConsumption(LandMass()).foodTaverns += resources.Get(FreeResourceType.Wheat);
        resourcesStored += resources;
    }

    public int LandMass() {
        return b.GetCell().landMassIdx;
    }

    int Assets.Interface.IResourceStorage.SpaceAvailable(FreeResourceType t) {
        return resourceStorageMax.Get(t) - resourcesStored.Get(t);
    }

    Assets.Code.ResourceAmount Assets.Interface.IResourceStorage.SpaceAvailable() {
        return resourceStorageMax - resourcesStored;
    }

    Assets.Code.ResourceAmount Assets.Interface.IResourceStorage.MaxStorage() {
        return resourceStorageMax;
    }

    Assets.Code.ResourceAmount Assets.Interface.IResourceStorage.StoredPublicResources() {
        // Nothing held here is offered for withdrawal: this returns an empty amount, HasResources
        // is false and RemoveResources does nothing.
        return new ResourceAmount();
    }

    bool Assets.Interface.IResourceStorage.AcceptsType(FreeResourceType t) {
        return t == FreeResourceType.None;
    }

    bool Assets.Interface.IResourceStorage.StoresTypePublic(FreeResourceType t) {
        return t == FreeResourceType.None;
    }

    Vector3 Assets.Interface.IResourceStorage.DropOffLocation(FreeResourceType type) {
        return b.Center();
    }

    bool Assets.Interface.IResourceStorage.HasResources(ResourceAmount amount) {
        return false;
    }

    void Assets.Interface.IResourceStorage.RemoveResources(ResourceAmount amount) {

    }

    public string GetTitle() {
        return string.Format(ScriptLocalization.TavernTitle, GetHappiness());
    }

    string IOutputInfo.GetUnit() {
        return string.Empty;
    }

    public string GetNum() {
        return string.Empty;
    }

    public string GetExplanation(Assets.OutputTileUI tileOutput) {
        string ex = string.Format(ScriptLocalization.TavernBaseHappiness, baseHappiness) + System.Environment.NewLine;
        if(b.DoSkillBonus()) {
            ex += string.Format(ScriptLocalization.TavernMasterBrewers, skillBonusHappiness) + System.Environment.NewLine;
        }

        float actualTime = Weather.inst.SummerTime + Weather.inst.WinterTimeEasy;
        // Meals per summer plus easy-winter span, truncated before multiplying by foodPerEat: 210
        // seconds gives 10.5, then 10, shown as 20 wheat.
        float eatPerXSec = actualTime / foodTimer.Duration;
        ex += string.Format(ScriptLocalization.TavernExplanationConsumes, (int)eatPerXSec * foodPerEat);
        ex += "\n" + Assets.Code.ResourceAmount.ExplainAmounts(resourcesStored, resourceStorageMax);
        return ex;
    }

    string IOutputInfo.GetError() {
        // Shown once more than 120 seconds of ticks have passed without enough stock for a meal.
        if(timeWithNoPrereqs > 120f) {
            return ScriptLocalization.TavernNoFood;
        }
        return null;
    }

    public bool ShowStaffDeficiencyMessage() {
        return true;
    }

    void Start() {
        radBonus = GetComponent<RadiusBonus>();
        radBonus.delegateOutputInfo = this;
        // RadiusBonus takes its happiness value from GetHappiness and its explanation text from
        // this tavern.
        radBonus.happinessFunc = GetHappiness;
    }
    void OnInit() {
        timeWithNoPrereqs = 0; b = GetComponent<Building>();
    }
    void OnBuilt() {
        provideHappiness = true;
        // A new tavern starts with 5 wheat, enough for two meals.
        resourcesStored.Set(FreeResourceType.Wheat, 5);
    }
    void OnAddJobs(Building b) {
        FreeResourceGathererJob j = new FreeResourceGathererJob(b, true);
        j.Configure(FreeResourceType.Wheat, JobFilter);
        JobSystem.inst.AddNewJob(j);
        b.jobs.Add(j);
    }
    void OnFinishedLoad() {
        foreach(Job j in GetComponent<Building>().jobs) {
            if(j is FreeResourceGathererJob) {
                (j as FreeResourceGathererJob).Configure(FreeResourceType.Wheat, JobFilter);
            }
        }

        // Loaded taverns start with 3 wheat, the least that allows a meal.
        resourcesStored.Set(FreeResourceType.Wheat, 3);
    }

    bool JobFilter(Assets.Code.Interface.IResourceProvider x, FreeResourceType type) {
        return true;
    }

    public int GetHappiness() {
        // Base 5 plus skill bonus 2 at half staffing gives 3.5, truncated to 3; a tavern that
        // missed its meal gives 0.
        return provideHappiness ? (int)((baseHappiness + (b.DoSkillBonus() ? skillBonusHappiness : 0)) * b.GetWorkerPercent()) : 0;
    }

    public override void Tick(float dt) {
        base.Tick(dt);

        // Stock must exceed foodPerEat, so 2 wheat left still counts as no food; 3 resets the
        // counter.
        if(resourcesStored.Get(FreeResourceType.Wheat) - foodPerEat > 0) {
            timeWithNoPrereqs = 0;
        } else {
            timeWithNoPrereqs += dt;
        }


        if(foodTimer.Update(dt)) {
            provideHappiness = TryConsumeFood();
        }
        // While unfed, a meal is retried every tick rather than at the next timer expiry, so
        // happiness returns as soon as wheat arrives.
        if(!provideHappiness) {
            provideHappiness = TryConsumeFood();
        }

    }

    bool TryConsumeFood() {
        // Eating also needs the building open and some staff present; on failure nothing is
        // removed.
        if(resourcesStored.Get(FreeResourceType.Wheat) - foodPerEat > 0 && b.IsOpen() && b.GetWorkerPercent() > 0f) {
            resourcesStored.Add(FreeResourceType.Wheat, -foodPerEat);
            return true;
        }
        return false;
    }
}
