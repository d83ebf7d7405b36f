/*
 * Moves a pooled projectile toward an IProjectileHitable at a fixed speed, re-aiming at the
 * target's current position every frame. Once within hitRadius it applies damage and releases
 * itself. Setup must run after Alloc to give it a target, speed and start direction, and Init
 * resets the flight clock on each reuse.
 */
using System;
using UnityEngine;

public class Projectile : PooledObject
{
    public override void Init()
    {
        this.state = Projectile.State.InFlight;
        this.time = 0f;
        base.Init();
    }

    private void Update()
    {
        // Movement uses the player's time scale, so flight pauses and speeds up with the game.
        float num = Time.deltaTime * Player.inst.timeScale;
        if (this.state != Projectile.State.InFlight)
        {
            return;
        }
        this.time += num;
        if (this.time > 20f)
        {
            this.Release();
        }
        base.transform.position += this.lastDir * this.initVel * num;
        base.transform.rotation = Quaternion.LookRotation(this.lastDir, new Vector3(0f, 1f, 0f));
        // Equals(null) catches Unity objects that were destroyed but whose reference is still set.
        if (this.target != null && !this.target.Equals(null) && !this.target.IsInvalid())
        {
            Vector3 position = base.transform.position;
            Vector3 vector = this.target.GetPosition() - position;
            float num2 = vector.x * vector.x + vector.y * vector.y + vector.z * vector.z;
            vector /= Mathf.Sqrt(num2);
            this.lastDir = vector;
            // The hit test uses the squared distance; with hitRadius 1 it hits once the target is
            // under 1 unit away.
            if (num2 < this.hitRadius * this.hitRadius)
            {
                // The upgrade multiplies damage by 1.33, so the default 1 becomes 1.33.
                float num3 = this.attackDamage * (Player.inst.HasUpgrade(Player.UpgradeType.ArmorPiercingBallistas) ? 1.33f : 1f);
                this.target.TakeProjectileDamage(num3, base.transform.position, vector);
                this.Release();
            }
        }
    }

    internal void Setup(Vector3 pos, float speed, IProjectileHitable t)
    {
        this.target = t;
        this.initPos = pos;
        this.initVel = speed;
        this.target = t;
        base.transform.position = this.initPos;
        Vector3 vector = this.target.GetPosition() - pos;
        base.transform.rotation = Quaternion.LookRotation(vector, new Vector3(0f, 1f, 0f));
        this.lastDir = vector;
    }

    public float attackDamage = 1f;

    public float hitRadius = 1f;

    private Vector3 gravity = new Vector3(0f, -2.5f, 0f);

    public IProjectileHitable target;

    internal float initVel;

    private Vector3 lastDir;

    internal Vector3 initPos;

    private float time;

    private Projectile.State state;

    private enum State
    {
        InFlight,
        Hit
    }
}
