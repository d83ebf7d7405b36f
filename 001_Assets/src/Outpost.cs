/*
 * Holds wheat, wood and stone in three stacks and exposes them both as a storage that takes
 * deposits and as a provider that villagers claim from. Awake maps each stack into an array
 * indexed by resource type, and the storage and provider methods go through that array, treating
 * an empty slot as a type the building does not hold. When the player places it, it tops up the
 * villagers on its landmass and pays its build cost by draining public storages, first on its own
 * landmass and then on every landmass. A nested save class records and restores the three stack
 * counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets;
using Assets.Code;
using Assets.Code.Interface;
using Assets.Interface;
using DG.Tweening;
using I2.Loc;

// A building which stores wood, stone and food.
public class Outpost : Tickable, IResourceProvider, IResourceStorage 
{
    private Building building;

    public ResourceStack woodStack;
    public ResourceStack stoneStack;
    public ResourceStack foodStack;

    /// <summary>
    /// Awake fills only the Wheat, Tree and Stone slots, and every other slot stays null, which is
    /// why the methods below null-check before using a stack.
    /// </summary>
    private ResourceStack[] stacks = new ResourceStack[(int)FreeResourceType.NumTypes];

    private new void Awake()
    {
        building = GetComponent<Building>();
        stacks[(int)FreeResourceType.Wheat] = foodStack;
        stacks[(int)FreeResourceType.Tree] = woodStack;
        stacks[(int)FreeResourceType.Stone] = stoneStack;
    
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
    }

    private void OnBuilt()
    {
        MusicSystem.inst.PlaySailingAdventure();
    }
        
    private void OnPlayerPlacement()
    {
        // Tops the landmass up to five villagers: with 2 already there, 5 - 2 = 3 are created;
        // with 5 or more the result is zero or below and the loop does nothing.
        var numVillagersToMake = Mathff.Min(5, 5 - World.inst.GetVillagersForLandMass(LandMass()).Count);

        for (int i = 0; i < numVillagersToMake; i++)
        {
            var p = World.inst.personModel.CreateVillager();
            Player.inst.Workers.Add(p);
            Player.inst.Homeless.Add(p);
            p.TeleportTo(transform.position);
        }

        ResourceAmount freeResources = new ResourceAmount();
        ResourceAmount buildCost = building.GetCost();
        // Gold is set to zero so the collection loops below never take gold from other storages.
        buildCost.Set(FreeResourceType.Gold, 0);

        // Take resources from local first
        if (LandMass() < FreeResourceManager.inst.landMassRegistry.Count)
        {
            // The bounds check above skips this pass for a landmass index with no registry entry,
            // and then only the global pass below runs.
            FreeResourceManager.LandMassRegistry resourceLocal = FreeResourceManager.inst.landMassRegistry.data[LandMass()];
            for (int i = 0; i < resourceLocal.providerRegistry.Count; i++)
            {
                for (int j = 0; j < resourceLocal.providerRegistry.data[i].resources.Count; j++)
                {
                    var act = resourceLocal.providerRegistry.data[i].resources.data[j] as MonoBehaviour;
                    if (!act)
                        continue;
                    // The break below exits only the innermost loop, so later providers are still
                    // visited, but each one takes nothing once every remaining cost is zero.
                    TrySubtractCost(act.GetComponent<IResourceStorage>(), ref buildCost);
                    // have we paid all the resources required, lets not go looking in places we dont' need
                    if (buildCost == freeResources) break;
                }
            }
        }

        // Now we'll look elsewhere if we need to
        for (int i = 0; i < FreeResourceManager.inst.landMassRegistry.Count; i++)
        {
            // This pass covers every landmass, including this building's own, so storages drained
            // above are visited again but hold nothing more of any type the cost still needs.
            for (int j = 0; j < FreeResourceManager.inst.landMassRegistry.data[i].providerRegistry.Count; j++)
            {
                for (int k = 0; k < FreeResourceManager.inst.landMassRegistry.data[i].providerRegistry.data[j].resources.Count; k++)
                {
                    var act = FreeResourceManager.inst.landMassRegistry.data[i].providerRegistry.data[j].resources.data[k] as MonoBehaviour;
                    if (!act)
                        continue;
                    TrySubtractCost(act.GetComponent<IResourceStorage>(), ref buildCost);
                    // have we paid all the resources required, lets not go looking in places we dont' need
                    if (buildCost == freeResources) break;
                }
            }
        }

        // The building is credited with its full cost from a new GetCost() call, whatever amount
        // the loops above managed to collect.
        building.AddBuildResource(building.GetCost());
    }

    /// <summary>
    /// Takes from one storage as much of each remaining cost as it publicly holds and lowers
    /// RemainingCost by the same amount. Example: with 30 stone still owed and 12 stored, 12 are
    /// removed and 18 stay owed. A negative remaining amount is clamped to 0, so nothing is taken
    /// for it, and a null storage leaves the cost unchanged.
    /// </summary>
    private void TrySubtractCost(IResourceStorage storage, ref ResourceAmount RemainingCost)
    {
        if (storage != null)
        {
            ResourceAmount storages = new ResourceAmount();
            ResourceAmount storeage = storage.StoredPublicResources();
            // what type of resource can this storage provide
            for (int typeIDX = 0; typeIDX < (int)FreeResourceType.NumTypes; typeIDX++)
            {
                storages.Set((FreeResourceType)typeIDX, Mathf.Clamp(RemainingCost.Get((FreeResourceType)typeIDX), 0, storeage.Get((FreeResourceType)typeIDX)));
            }
            storage.RemoveResources(storages);
            RemainingCost -= storages;
        }
    }

    private void OnBuildingPlacement()
    {
    }
    public bool AcceptsType(FreeResourceType t)
    {
        return
            (t == FreeResourceType.Wheat) ||
            (t == FreeResourceType.Stone) ||
            (t == FreeResourceType.Tree);
    }

    public bool StoresTypePublic(FreeResourceType t)
    {
        return AcceptsType(t);
    }

    /// <summary>
    /// Adds each positive amount to its matching stack and ignores types that have no stack. The
    /// passed amount itself is not reduced, and no capacity check is made here.
    /// </summary>
    public void Deposit(ref ResourceAmount resources)
    {
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
        {
            if (stacks[i] != null && resources.Get((FreeResourceType)i) > 0)
            {
                stacks[i].Add(resources.Get((FreeResourceType)i));
            }
        }
    }

    /// <summary>
    /// Fails as soon as any type other than stone, wood or wheat is requested in a positive amount.
    /// Otherwise each of the three stacks must have enough available: asking for 10 stone succeeds
    /// only if the stone stack has at least 10 available.
    /// </summary>
    bool IResourceStorage.HasResources(ResourceAmount amount)
    {
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
        {
            var type = (FreeResourceType)i;
            if (type == FreeResourceType.Tree || type == FreeResourceType.Stone || type == FreeResourceType.Wheat) continue;// output only

            if (amount.Get(type) > 0)
                return false;
        }
        return (stoneStack.AvailableAmount().Get(FreeResourceType.Stone) >= amount.Get(FreeResourceType.Stone) && 
            woodStack.AvailableAmount().Get(FreeResourceType.Tree) >= amount.Get(FreeResourceType.Tree) &&
            foodStack.AvailableAmount().Get(FreeResourceType.Wheat) >= amount.Get(FreeResourceType.Wheat));
    }

    void IResourceStorage.RemoveResources(ResourceAmount amount)
    {
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
        {
            if (stacks[i] != null)
            {
                stacks[i].Remove(amount.Get((FreeResourceType)i));
            }
        }
    }

    ResourceAmount IResourceStorage.MaxStorage()
    {
        ResourceAmount amounts = new ResourceAmount();
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
        {
            if (stacks[i] != null)
            {
                amounts.Set((FreeResourceType)i, stacks[i].MaxCapacity());
            }
        }
        return amounts;
    }

    public ResourceAmount SpaceAvailable()
    {
        ResourceAmount amounts = new ResourceAmount();
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
        {
            if (stacks[i] != null)
            {
                amounts.Set((FreeResourceType)i, stacks[i].MaxCapacity() - stacks[i].Count());
            }
        }
        return amounts;
    }

    public int SpaceAvailable(FreeResourceType t)
    {
        return stacks[(int)t] != null ? stacks[(int)t].MaxCapacity() - stacks[(int)t].Count() : 0;
    }

    /// <summary>
    /// Reports each stack's available amount rather than its raw count, and TrySubtractCost clamps
    /// against this figure.
    /// </summary>
    ResourceAmount IResourceStorage.StoredPublicResources()
    {
        ResourceAmount amounts = new ResourceAmount();
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
        {
            var type = (FreeResourceType) i;
            if (stacks[i] != null)
            {
                amounts.Set(type, stacks[i].AvailableAmount().Get(type));
            }
        }
        return amounts;
    }

    public Vector3 DropOffLocation(FreeResourceType type)
    {
        // None is tested first, so it is never used as an index; None and any type without a stack
        // fall back to the building's center.
        if (type != FreeResourceType.None && stacks[(int)type] != null)
        {
            return stacks[(int)type].Position(type);
        }
        else
        {
            return building.Center();
        }
    }

    bool IResourceProvider.ConsiderAsPrimary(FreeResourceType type)
    {
        return true;
    }

    public int LandMass()
    {
        return building.GetCell().landMassIdx;
    }

    #region IResourceProvider

    Vector3 IResourceProvider.Position(FreeResourceType type)
    {
        return DropOffLocation(type);
    }

    bool IResourceProvider.Available(FreeResourceType type)
    {
        return stacks[(int)type] != null ? stacks[(int)type].Available(type) : false;
    }

    bool IResourceProvider.ProvidesType(FreeResourceType type)
    {
        return (type == FreeResourceType.Stone || type == FreeResourceType.Tree || type == FreeResourceType.Wheat);
    }

    int IResourceProvider.MakeClaim(FreeResourceType type, int count, Villager claimer)
    {
        return stacks[(int)type] != null ? stacks[(int)type].MakeClaim(type, count, claimer) : 0;
    }

    void IResourceProvider.ReleaseClaim(FreeResourceType type, Villager claimer)
    {
        if (stacks[(int)type] != null)
        {
            stacks[(int)type].ReleaseClaim(type, claimer);
        }
    }

    FreeResource IResourceProvider.ProvideResource(FreeResourceType type)
    {
        return stacks[(int)type] != null ? stacks[(int)type].ProvideResource(type) : null;
    }

    #endregion

    /// <summary>
    /// Saves the raw count of each stack, and restores them by clearing the stacks and adding the
    /// saved counts back.
    /// </summary>
    [Serializable]
    public new class KeepSaveData : SaveClass<Keep, KeepSaveData>
    {
        private int stone, wood, food;
        public override KeepSaveData Pack(Keep k)
        {
            stone = k.stoneStack.Count();
            wood = k.woodStack.Count();
            food = k.foodStack.Count();

            return this;
        }

        public override Keep Unpack(Keep k)
        {
            k.stoneStack.Clear();
            k.woodStack.Clear();
            k.foodStack.Clear();

            k.stoneStack.Add(stone);
            k.woodStack.Add(wood);
            k.foodStack.Add(food);
           
            return k;
        }
    }
}
