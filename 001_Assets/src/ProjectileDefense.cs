/*
 * Drives a defensive building's aiming and firing. Every frameSpread frames it picks a tracking
 * target within the tracking range. When the attack timer has run out and a live tracking target
 * exists, it picks a target within the shorter attack range and fires a pooled projectile through
 * ProjectileSystem. Stacked castleblock structures under the building extend both ranges, and it
 * fires only while built and staffed.
 */
using System;
using UnityEngine;

public class ProjectileDefense : MonoBehaviour
{
    private void Start()
    {
        // The shared counter gives each defense a slot modulo 30, so target searches spread across
        // frames; for example, the 31st defense started shares slot 0 with the first.
        this.updateFrame = ProjectileDefense.updateFrameCount++;
        this.updateFrame %= this.frameSpread;
    }

    private void OnBuildingPlacement()
    {
        this.RefreshRangeUI();
    }

    internal void RefreshRangeUI()
    {
        MaxRangeDisplay component = base.GetComponent<MaxRangeDisplay>();
        component.initRadius = this.AttackRange;
        component.unitsPerRing = this.rangeIncreasePerHeight;
        component.numRings = this.maxHeight;
        // Cancels the building's world height and adds 0.1.
        component.yOffset = -base.transform.position.y + 0.1f;
        component.currHeight = this.GetHeight();
        component.position = this.b.Center();
    }

    private int GetHeight()
    {
        Cell cellData = World.inst.GetCellData(base.transform.position + new Vector3(0.5f, 0f, 0.5f));
        if (cellData != null && cellData.StructureCompareCategoryNameAll("castleblock".GetHashCode()))
        {
            // Height is the structure count on that cell clamped to 0..maxHeight, so 10 blocks
            // with maxHeight 8 give 8.
            return Mathff.Clamp(cellData.OccupyingStructure.Count, 0, this.maxHeight);
        }
        return 0;
    }

    public float FullRange(float baseRange)
    {
        // With the defaults, a height of 3 turns a range of 2 into 2 + 3 * 1.6 = 6.8.
        return baseRange + (float)this.GetHeight() * this.rangeIncreasePerHeight;
    }

    public static IProjectileHitable GetTarget(Vector3 pos, float range)
    {
        // Each candidate type in turn overwrites the result if it is in range, so a later type
        // wins regardless of distance. Final priority is siege monster, dragon, damageable unit,
        // ship, then wolf.
        IProjectileHitable result = null;
        IProjectileHitable wolf = WolfDen.ClosestWolf(pos);
        if (wolf != null && ProjectileDefense.TestRange(wolf.GetPosition(), pos, range))
        {
            result = wolf;
        }
        int desiredFaction = 1;
        // Ships and units are searched with 10% slack and then checked again with TestRange.
        IProjectileHitable closestShipToAttack = ShipSystem.inst.GetClosestShipToAttack(pos, desiredFaction, range * 1.1f);
        if (closestShipToAttack != null && ProjectileDefense.TestRange(closestShipToAttack.GetPosition(), pos, range))
        {
            result = closestShipToAttack;
        }
        IProjectileHitable closestDamageable = UnitSystem.inst.GetClosestDamageable(pos, desiredFaction, range * 1.1f, null);
        if (closestDamageable != null && ProjectileDefense.TestRange(closestDamageable.GetPosition(), pos, range))
        {
            result = closestDamageable;
        }
        if (DragonSpawn.inst.currentDragons.Count > 0)
        {
            DragonController dragonController = DragonSpawn.inst.ClosestDragon(pos);
            if (dragonController && dragonController.dragon && ProjectileDefense.TestRange(dragonController.dragon.transform.position, pos, range))
            {
                result = dragonController.dragon;
            }
        }
        SiegeMonster siegeMonster = SiegeMonster.ClosestMonster(pos);
        if (siegeMonster != null && ProjectileDefense.TestRange(siegeMonster.transform.position, pos, range))
        {
            result = siegeMonster;
        }
        return result;
    }

    public static bool TestRange(Vector3 targetPos, Vector3 pos, float range)
    {
        float num = Mathff.DistSqrdXZ(targetPos, pos);
        return num < range * range;
    }

    private void Update()
    {
        if (!this.b.IsBuilt() || this.b.GetWorkerPercent() <= 0f)
        {
            return;
        }
        this.frameCount++;
        if (this.frameCount % this.frameSpread == this.updateFrame)
        {
            this.trackingTarget = ProjectileDefense.GetTarget(this.b.Center(), this.FullRange(this.TrackingRange));
        }
        float num = Time.deltaTime;
        // The flag doubles the countdown rate, halving the time between shots.
        if (Assets.StreamerEffects.Flag_FasterAttackSpeed)
        {
            num *= 2f;
        }
        this.attackTimer = Mathf.Max(0f, this.attackTimer - num);
        if (this.attackTimer <= 0f && this.trackingTarget != null && !this.trackingTarget.Equals(null) && !this.trackingTarget.IsInvalid() && !this.suppressFiring)
        {
            // A fresh search in the attack range is needed because the tracking target may lie
            // outside it; the target found also becomes the tracking target.
            this.attackTarget = ProjectileDefense.GetTarget(this.b.Center(), this.FullRange(this.AttackRange));
            if (this.attackTarget != null)
            {
                this.trackingTarget = this.attackTarget;
                this.attackTimer = this.AttackTime;
                // SendMessage lets other components on this object react to the shot, and it skips
                // silently if none handles FireProjectile.
                base.SendMessage("FireProjectile", SendMessageOptions.DontRequireReceiver);
                Transform startFrom = base.transform;
                if (this.overrideFireTransform)
                {
                    startFrom = this.overrideFireTransform;
                }
                ProjectileSystem.inst.FireProjectile(startFrom, this.attackTarget, this.projectilePrefab);
            }
        }
    }

    private static int updateFrameCount = 0;

    private int frameSpread = 30;

    public float rangeIncreasePerHeight = 1.6f;

    public int maxHeight = 8;

    public Projectile projectilePrefab;

    private int updateFrame;

    public float TrackingRange = 4f;

    public float AttackRange = 2f;

    public float AttackTime = 2f;

    public Building b;

    private float attackTimer;

    internal IProjectileHitable attackTarget;

    internal IProjectileHitable trackingTarget;

    internal bool suppressFiring;

    private int frameCount;

    public Transform overrideFireTransform;
}
