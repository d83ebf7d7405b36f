/*
 * Collects the save state of the game's singleton subsystems into one serializable object and
 * writes it back on load. Pack reads each subsystem through its static inst and stores a fresh
 * save-data record in the matching field. Unpack clears the player and the AI brains, then hands
 * each stored record back to its subsystem in a fixed order, and finally has the world upscale its
 * features. Fields marked OptionalField can be missing from older streams, which is why Unpack
 * checks those fields for null before using them.
 */
using UnityEngine;
using Random = System.Random;
using System;
using System.IO.Compression;

using Rand = System.Random;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using DG.Tweening;


[Serializable]
public class LoadSaveContainer : SaveClass<object, LoadSaveContainer>
{
    public Cam.CamSaveData CameraSaveData;
    public Player.PlayerSaveData PlayerSaveData;
    public World.WorldSaveData WorldSaveData;
    public JobSystem.JobSystemSaveData JobSystemSaveData;
    public FreeResourceManager.FreeResourceManagerSaveData FreeResourceManagerSaveData;
    public Weather.WeatherSaveData WeatherSaveData;
    public Assets.Code.FireManager.FireManagerSaveData FireManagerSaveData;
    public DragonSpawn.DragonSpawnSaveData DragonSpawnSaveData;
    public TownNameUI.TownNameSaveData TownNameSaveData;

    /// <summary>
    /// From here down each field carries OptionalField, so a stream written before that
    /// VersionAdded deserializes with the field left null instead of failing.
    /// </summary>
    [OptionalField(VersionAdded = 2)]
    public UnitSystem.UnitSystemSaveData UnitSystemSaveData;

    [OptionalField(VersionAdded = 3)]
    public ShipSystem.ShipSystemSaveData ShipSystemSaveData;

    //  Version 4
    [OptionalField(VersionAdded = 4)]
    public AIBrainsContainer.SaveData AIBrainsSaveData;

    // Version 5
    [OptionalField(VersionAdded = 5)]
    public RaiderSystem.RaiderSystemSaveData2 RaidSystemSaveData2;

    [OptionalField(VersionAdded = 5)]
    public SiegeMonster.SiegeMonsterSaveData SiegeMonsterSaveData;

    [OptionalField(VersionAdded = 5)]
    public OrdersManager.OrdersManagerSaveData OrdersManagerSaveData;

	/// <summary>
	/// The obj argument is ignored; every record is built from a subsystem's static inst, and
	/// returning this lets the caller serialize the result directly.
	/// </summary>
	public override LoadSaveContainer Pack(object obj)
    {
        CameraSaveData = new Cam.CamSaveData().Pack(Cam.inst);
        TownNameSaveData = new TownNameUI.TownNameSaveData().Pack(TownNameUI.inst);
        PlayerSaveData = new Player.PlayerSaveData().Pack(Player.inst);
        WorldSaveData = new World.WorldSaveData().Pack(World.inst);
        JobSystemSaveData = new JobSystem.JobSystemSaveData().Pack(JobSystem.inst);
        FreeResourceManagerSaveData = new FreeResourceManager.FreeResourceManagerSaveData().Pack(FreeResourceManager.inst);
        WeatherSaveData = new Weather.WeatherSaveData().Pack(Weather.inst);
        FireManagerSaveData = new Assets.Code.FireManager.FireManagerSaveData().Pack(Assets.Code.FireManager.inst);
        DragonSpawnSaveData = new DragonSpawn.DragonSpawnSaveData().Pack(DragonSpawn.inst);
        UnitSystemSaveData = new UnitSystem.UnitSystemSaveData().Pack(UnitSystem.inst);
        RaidSystemSaveData2 = new RaiderSystem.RaiderSystemSaveData2().Pack(RaiderSystem.inst);
        ShipSystemSaveData = new ShipSystem.ShipSystemSaveData().Pack(ShipSystem.inst);
        AIBrainsSaveData = new AIBrainsContainer.SaveData().Pack(AIBrainsContainer.inst);
        // The siege monster record is packed from null rather than from an instance, and Unpack
        // passes null back to it the same way.
        SiegeMonsterSaveData = new SiegeMonster.SiegeMonsterSaveData().Pack(null);
        OrdersManagerSaveData = new OrdersManager.OrdersManagerSaveData().Pack(OrdersManager.inst);
        return this;
    }

	public override object Unpack(object obj)
    {
        // Player and AI brain state are cleared before any record is applied, so the loaded
        // records go onto a reset player and an empty AI set.
        Player.inst.Reset();
        AIBrainsContainer.inst.ClearAIs();

		// The restore order differs from Pack: camera and world come first, then town name and
		// player.
		CameraSaveData.Unpack(Cam.inst);
		WorldSaveData.Unpack(World.inst);
        TownNameSaveData.Unpack(TownNameUI.inst);
		PlayerSaveData.Unpack(Player.inst);
		FreeResourceManagerSaveData.Unpack(FreeResourceManager.inst);
		JobSystemSaveData.Unpack(JobSystem.inst);
		WeatherSaveData.Unpack(Weather.inst);
		FireManagerSaveData.Unpack(Assets.Code.FireManager.inst);
		DragonSpawnSaveData.Unpack(DragonSpawn.inst);
        // The nine records above are unpacked with no null check, so every stream must contain
        // them; each version-added record below is skipped when it is null.
        if (UnitSystemSaveData != null)
		    UnitSystemSaveData.Unpack(UnitSystem.inst);

        if (SiegeMonsterSaveData != null)
            SiegeMonsterSaveData.Unpack(null);

        if (ShipSystemSaveData != null)
            ShipSystemSaveData.Unpack(ShipSystem.inst);

        if (RaidSystemSaveData2 != null)
            RaidSystemSaveData2.Unpack(RaiderSystem.inst);

        if (AIBrainsSaveData != null)
            AIBrainsSaveData.Unpack(AIBrainsContainer.inst);

        if(OrdersManagerSaveData != null)
            OrdersManagerSaveData.Unpack(OrdersManager.inst);


        // Runs only after every record has been applied; obj is returned unchanged.
        World.inst.UpscaleFeatures();
        return obj;
    }

}
