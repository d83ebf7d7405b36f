/*
 * Pooled projectile that homes on a building, re-aiming each tick at the target's current centre.
 * Within 0.5 units it deals 0.5 damage and plays a stone or wood hit sound depending on the
 * result. It then clears its target, so the next tick releases it back to the pool.
 */
using UnityEngine;
using System;

public class CatapultProjectile : PooledObject
{
    Building target;
    public float airSpeed = 5f;

    public CatapultProjectile Create(Vector3 pos, Quaternion rot, Building target)
    {
        CatapultProjectile p = (CatapultProjectile)Alloc(pos, rot);
        p.target = target;
        return p;
    }

    public override void Init()
    {
        base.Init();
    }

    public void Setup()    
    {        
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);

        // fire twoards target
        if (target)
        {
            Vector3 pos = transform.position;
            Vector3 dir = target.Center() - pos;
            dir.Normalize();
            // The step length is airSpeed × dt, for example 5 × 0.02 = 0.1 units per tick.
            pos += dir * airSpeed * dt;
            transform.position = pos;

            float distsq = Mathff.DistSqrd(pos, target.Center());
            if (distsq < 0.5f * 0.5f)
            {
                // Hit the target!
                Building.HitSfxResult result = target.TakeDamage(0.5f, pos, "viking ship");
                if(result == Building.HitSfxResult.Stone)
                {
                    SfxSystem.inst.PlayFromBank("CatapultHitStone", transform.position);
                }
                else if(result == Building.HitSfxResult.Wood)
                {
                    SfxSystem.inst.PlayFromBank("CatapultHitWood", transform.position);
                }
                target = null;
            }
        }
        else
        {
            // Runs when the target was hit or destroyed in flight, and returns the projectile
            // through a zero-delay Invoke of Release.
            Invoke("Release", 0f);
        }
    }
}
