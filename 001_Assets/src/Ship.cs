/*
 * Runs a transport ship through a list of port orders, each naming a dock building by guid with
 * amounts to unload first and then load. Tick drives the ship: once it has arrived and a delay has
 * run out, ExecuteOrder moves goods between the ship's stockpile and the dock's loading storage,
 * and VisitNextOrder advances orderIdx and sends the ship to the next dock. Repeat wraps back to
 * the first order, while Stop pauses the ship after the last one. GetShipData and SetFromShipData
 * save and restore the ship's state. The fields orderIdx, delayTimer, prevDockCell and forceRepath
 * are shared by Tick, AddOrder and SetPause.
 */
using System;
using System.Collections.Generic;
using Assets.Code;
using Assets.Interface;
using UnityEngine;

public class Ship : Tickable, ISelectable
{
    public Stockpile stockpile;

    public ShipBase shipBase;
    Transform xform;

    /// <summary>
    /// Index into orders. It can fall out of range, so GetCurrentOrder clamps it before reading.
    /// </summary>
    public int orderIdx;
    /// <summary>
    /// Tracks the stockpile contents. ExecuteOrder changes it by the same amounts it moves into or
    /// out of the stockpile.
    /// </summary>
    public ResourceAmount hold;

    public Behavior behavior;

    bool paused;

    float delayTimer = 0; // time until the next action

    /// <summary>
    /// Last dock cell chosen. When a path fails, Tick passes it as the third argument to
    /// GetDockCell.
    /// </summary>
    Cell prevDockCell;

    [Serializable]
    public class PortOrder
    {
        // unloads goods, then loads.
        public Guid buildingGuid; // guid of Dock Building
        public ResourceAmount toLoad;
        public ResourceAmount toUnload;
    };

    public List<PortOrder> orders = new List<PortOrder>();

    internal bool forceRepath;
    internal string shipName = string.Empty;

    public enum Behavior
    {
        Repeat,
        Stop
    };

    public bool ExclusiveSelect()
    {
        return true;
    }

    public bool ValidToSelect()
    {
        return true;
    }

    public void SetHighlightImmediate(int colorIdx)
    {
        shipBase.highlighter.SetOutlineImmediate(colorIdx);
    }

    public void OnSelected()
    {
        GameUI.inst.SelectShip(shipBase);
        GameUI.inst.SelectCell(null, false, false);
    }

    public bool InsideSelectionBounds(int minx, int minz, int maxx, int maxz)
    {
        return false;
    }

    public int TeamID()
    {
        return shipBase.teamID;
    }

    void Awake()
    {
        shipBase = GetComponent<ShipBase>();
        shipBase.type = ShipBase.ShipType.Transport;
        stockpile.ManualInit();
    }

    void Start()
    {
        xform = transform;
    }

    public bool Paused => paused;

    [Serializable]
    public class ShipData
    {
        public int orderIdx;
        public List<PortOrder> orders = new List<PortOrder>();
        public ResourceAmount hold;
        public Ship.Behavior behavior;
        public bool paused;
        public string name = string.Empty;
    };

    public ShipData GetShipData()
    {
        ShipData data = new ShipData();
        data.orderIdx = orderIdx;
        // Assigns the same list reference, so the saved data and the ship share one orders list.
        data.orders = this.orders;
        data.hold = hold;
        data.behavior = behavior;
        data.paused = paused;
        data.name = this.shipName;
        return data;
    }

    public void SetFromShipData(ShipData data)
    {
        paused = data.paused;
        behavior = data.behavior;
        orders = data.orders;
        orderIdx = data.orderIdx;
        hold = data.hold;
        shipName = data.name;

        // Refills the stockpile from the saved hold, because the hold field alone does not put
        // goods in the stockpile.
        AddToHold(ref data.hold);

        Dock dock = GetCurrentDock();
        shipBase.MoveTo(ShipBase.GetDockCell(shipBase, dock, null), true);
    }

    public void AddToHold(ref ResourceAmount amt)
    {
        stockpile.Deposit(ref amt);
    }

    public void RemoveFromHold(ResourceAmount amt)
    {
        ((IResourceStorage)stockpile).RemoveResources(amt);
    }

    void OnClickedButton()
    {
        GameUI.inst.shipUI.SetSelectedShip(shipBase);
        GameUI.inst.shipUI.SetVisible(true);
        Cam.inst.SetDesiredTrackingPos(transform.position);
        if (Cam.inst.desiredDist > 15)
            Cam.inst.desiredDist = 15;
    }

    PortOrder GetCurrentOrder()
    {
        if (orders.Count > 0)
        {
            // Writes the clamped value back to the field. For example, orderIdx 5 with 3 orders
            // becomes 2.
            orderIdx = Mathff.Clamp(orderIdx, 0, orders.Count - 1);
            return orders[orderIdx];
        }
        return null;
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);

        if (!paused)
        {
            if (forceRepath)
            {
                Dock dock = GetCurrentDock();
                prevDockCell = ShipBase.GetDockCell(shipBase, dock, null);
                shipBase.MoveTo(prevDockCell, true);
                forceRepath = false;
            }


            // The delay counts down only while the ship sits at its destination.
            if (orders.Count > 0 && shipBase.arrived)
            {
                delayTimer -= dt;
                if (delayTimer < 0) // wait a couple seconds before starting a new order
                {
                    ExecuteOrder();
                    VisitNextOrder();
                    delayTimer = 3f;
                }
            }
        }

        // Runs even while paused. It retries the path every tick that shipBase reports a failure.
        if (shipBase.pathFailed)
        {
            Dock dock = GetCurrentDock();
            Cell cell = ShipBase.GetDockCell(shipBase, dock, prevDockCell);
            shipBase.MoveTo(cell, true);
            prevDockCell = cell;
        }

        // The issue button is shown when there are no orders, when the path failed, or when the
        // ship is paused with orders.
        if (orders.Count == 0 || shipBase.pathFailed)
        {
            shipBase.issueButton.gameObject.SetActive(true);
        }
        else if (orders.Count > 0 && paused) // show 'resume' button
        {
            shipBase.issueButton.gameObject.SetActive(true);
        }
        else
        {
            shipBase.issueButton.gameObject.SetActive(false);
        }

        // Acceleration is set again on every tick, so gaining the upgrade takes effect right away.
        if (Player.inst.HasUpgrade(Player.UpgradeType.StrongerSails))
        {
            shipBase.dynamics.accel = 3.33f;
        }
        else
        {
            shipBase.dynamics.accel = 2.0f;
        }
    }

    void VisitNextOrder()
    {
        // Under Repeat with 3 orders, an index of 2 becomes 3 and then wraps to 0.
        orderIdx++;

        if (behavior == Behavior.Repeat)
        {
            if (orderIdx >= orders.Count)
                orderIdx = 0;
            Dock dock = GetCurrentDock();
            prevDockCell = ShipBase.GetDockCell(shipBase, dock, null);
            shipBase.MoveTo(prevDockCell, true);
        }
        else
        {
            if (orderIdx >= orders.Count)
            {
                // If this ship is the one shown in the ship UI, its pause toggle is set instead of
                // calling SetPause directly.
                if (GameUI.inst.shipUI.ship == shipBase)
                {
                    GameUI.inst.shipUI.pause.isOn = true;
                }
                else
                {
                    SetPause(true);
                }
            }
            else
            {
                Dock dock = GetCurrentDock();
                prevDockCell = ShipBase.GetDockCell(shipBase, dock, null);
                shipBase.MoveTo(prevDockCell, true);
            }
        }
    }

    public Dock GetCurrentDock()
    {
        PortOrder order = GetCurrentOrder();
        if (order != null)
        {
            Guid guid = GetCurrentOrder().buildingGuid;
            // Searches the player's dock buildings one by one for a matching guid. It returns null
            // if there are no orders or no match.
            var dockBlds = Player.inst.GetBuildingList(dockHash);
            for (int i = 0; i < dockBlds.Count; ++i)
            {
                if (dockBlds.data[i].guid == guid)
                {
                    return dockBlds.data[i].GetComponent<Dock>();
                }
            }
        }
        return null;
    }

    private static int dockHash = "dock".GetHashCode();

    private void ExecuteOrder()
    {
        Dock dock = GetCurrentDock();
        if (!dock) return;

        ResourceAmount toUnload = GetCurrentOrder().toUnload;
        IResourceStorage storageComponent = dock.loadingStorageComponent;

        // Each resource type unloads the smaller of what is in the hold and what the order asks
        // for. For example, 10 wood in the hold with 4 requested gives 4.
        var available = new ResourceAmount();
        for (int i = 0; i < (int)FreeResourceType.NumTypes; ++i)
        {
            FreeResourceType type = (FreeResourceType)i;
            available.Set(type, Mathff.Min(hold.Get(type), toUnload.Get(type)));
        }

        ResourceAmount unloaded = available;
        // Deposit takes unloaded by ref, and the code treats the difference from available as the
        // amount the dock accepted. If 4 is offered and 1 remains, 3 leaves the hold.
        storageComponent.Deposit(ref unloaded);
        ResourceAmount amt = available - unloaded;
        RemoveFromHold(amt);
        hold -= amt;
        // Records the accepted amount as ship production on the dock's land mass.
        Player.inst.GetCurrProduction(dock.GetComponent<Building>().LandMass()).amtByShip += amt;

        ResourceAmount toLoad = GetCurrentOrder().toLoad;
        storageComponent = dock.loadingStorageComponent;
        // Loading draws only on the dock's public stored resources, capped per type by toLoad.
        ResourceAmount storage = storageComponent.StoredPublicResources();

        available = new ResourceAmount();
        for (int i = 0; i < (int)FreeResourceType.NumTypes; ++i)
        {
            FreeResourceType type = (FreeResourceType)i;
            available.Set(type, Mathff.Min(storage.Get(type), toLoad.Get(type)));
        }

        ResourceAmount loaded = available;
        AddToHold(ref loaded);
        // Same pattern in reverse: the part the stockpile accepted is added to hold and removed
        // from the dock, then counted as consumption.
        amt = available - loaded;
        hold += amt;
        storageComponent.RemoveResources(amt);
        Player.inst.GetCurrConsumption(dock.GetComponent<Building>().LandMass()).amtByShip += amt;

        delayTimer = 3f;
    }

    public void AddOrder(Guid dockGuid, ResourceAmount toload, ResourceAmount toUnload)
    {
        PortOrder order = new PortOrder();
        order.toLoad = toload;
        order.toUnload = toUnload;
        order.buildingGuid = dockGuid;
        orders.Add(order);
        // Makes the next unpaused Tick send the ship to the current order's dock.
        forceRepath = true;
    }

    public void ClearOrders()
    {
        // orderIdx is left as it is. GetCurrentOrder clamps it once orders exist again.
        orders.Clear();
    }

    public void SetPause(bool p)
    {
        paused = p;
        if (paused)
        {
            // Marking the ship as arrived stops it from counting as under way while paused.
            shipBase.arrived = true;
        }
        else
        {
            // Clearing the delay lets the next order run on the first arrived tick. An index past
            // the end, as left by Stop, restarts at 0.
            delayTimer = 0;
            if (orderIdx >= orders.Count)
            {
                orderIdx = 0;
            }

            Dock dock = GetCurrentDock();
            shipBase.MoveTo(ShipBase.GetDockCell(shipBase, dock, null), true);
            forceRepath = true;
        }
    }
}
