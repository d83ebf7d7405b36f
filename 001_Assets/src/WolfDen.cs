/*
 * Simulates a den of wolves that wander around a cave, attack nearby units, monsters or villagers,
 * heal over time and die from projectile damage. Each den keeps two index-aligned lists, the wolf
 * transforms and their WolfData, and a static list holds every live wolf across all dens so
 * ClosestWolf can search them. Tick marks the den's territory on its first call, spawns wolves
 * slowly, runs each wolf's state machine (wander, chase, attack, dying), then removes dead wolves
 * and turns the den into an empty cave once none remain. OnDisableInternal undoes the territory
 * marking and the global registrations, and save data keeps only position and wolf count.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WolfDen : Tickable
{
    /// <summary>
    /// Per-wolf state, exposed as a projectile target so units can shoot wolves; it reports a fixed
    /// radius of 0.25, no velocity, its current position as the predicted one, and counts as
    /// invalid while dying.
    /// </summary>
    public class WolfData : IProjectileHitable
    {
        public Vector3 origPos;
        public Vector3 pos;
        public Vector3 attackVec;
        public Vector3 subTileOffset;
        public Quaternion origRot;
        public Status status;
        public float currAttackTime;
        public float speed;
        public float cooldownTime;
        public float villagerCooldownTime;
        public IProjectileHitable target;
        public float life;
        public float deathTimer;
        public float animTime;
        public GameObject wolf;

        public Vector3 GetPosition() { return pos; }
        public Vector3 GetPredictedPosition( float time ) { return pos; }
        public float GetRadius() { return 0.25f; }
        public Vector3 GetVelocity() { return Vector3.zero; }
        public bool IsInvalid() { return status == Status.Dying; }
        public void TakeProjectileDamage( float dmg, Vector3 sourcePos, Vector3 incomingVel )
        {
            // Damage only lowers life; the den's Tick turns a wolf at 0 or less into Dying.
            life -= dmg;
        }

    }

    /// <summary>
    /// Shared counter passed by reference to every den's FrameUpdater; that updater gates how often
    /// AcquireTarget runs.
    /// </summary>
    static int frameUpdateID = 0;
    FrameUpdater targetUpdate;


    /// <summary>
    /// Every wolf of every den; dens add on spawn and remove on death, reset or disable.
    /// </summary>
    public static ArrayExt<WolfData> wolves = new ArrayExt<WolfData>( 100 );
    public static List<WolfDen> wolfDens = new List<WolfDen>();
    public Transform wolfPrefab;
    const float maxLife = 6.25f;

    /// <summary>
    /// Transforms aligned with wolfData: wolf[i] is the object of wolfData.data[i], and every add
    /// and removal touches both lists.
    /// </summary>
    List<Transform> wolf = new List<Transform>();
    public enum Status
    {
        Wander,
        Chase,
        Attack,
        Dying
    }

    public float wolfSpeed = 1.0f;
    public float chaseRadius = 2.5f;
    internal ArrayExt<WolfData> wolfData = new ArrayExt<WolfData>( 5 );
    public AnimationCurve attackAnim;

    /// <summary>
    /// Compared with a building's uniqueNameHash in AcquireTarget to skip villagers employed by
    /// that building.
    /// </summary>
    static readonly int foresterHash = "forester".GetHashCode();
    /// <summary>
    /// Seconds every wolf of the den waits after any of them kills a villager before a villager
    /// target may be chased again.
    /// </summary>
    float coolDownTimeVillagerKill = 150f;
    float wolfSpawnTime = 0f;
    
    public float coolDownTimeUnitAttack = 0.5f;

    public WolfDen()
    {
        targetUpdate = new FrameUpdater( ref frameUpdateID, 60 );
    }

    void Start()
    {
        wolfPrefab.gameObject.SetActive( false );
    }

    public int WolfCount()
    {
        return wolfData.Count;
    }

    /// <summary>
    /// Rebuilds the den with exactly numWolves fresh wolves; old entries are removed from the
    /// global list by index, which relies on the two lists being aligned.
    /// </summary>
    public void SetWolfCount( int numWolves )
    {
        for (int i = 0; i < wolf.Count; i++)
        {
            Destroy( wolf[i].gameObject );
            wolves.Remove( wolfData.data[i] );
        }
        wolf.Clear();
        wolfData.Clear();

        for (int i = 0; i < numWolves; i++)
        {
            AddWolf();
        }
    }

    public void AddWolf()
    {
        WolfData data = new WolfData();
        // Spawn offset within the den's tile, each axis in [0,1); the wolf faces along that offset
        // and gets a speed factor between 1.0 and 1.3.
        data.origPos = new Vector3( SRand.Range( 0.0f, 1.0f ), 0, SRand.Range( 0.0f, 1.0f ) );
        data.origRot = Quaternion.LookRotation( data.origPos.normalized );
        data.status = Status.Wander;
        data.speed = 1.0f + SRand.Range( 0, 0.3f );
        data.subTileOffset = new Vector3( SRand.Range( 0.0f, 1.0f ), 0, SRand.Range( 0.0f, 1.0f ) );
        data.life = maxLife;
        data.deathTimer = 1.0f;
        data.animTime = SRand.Range( 0, 1.0f );
        wolves.Add( data );

        wolfData.Add( data );
        Transform t = (Transform)Instantiate( wolfPrefab );
        t.position = data.pos = transform.position + data.origPos;
        t.localRotation = data.origRot;
        t.gameObject.SetActive( true );
        // Parented under the first child with its world position kept; Tick overwrites the world
        // position every frame afterwards.
        t.SetParent( transform.GetChild( 0 ), true );
        wolf.Add( t );
        data.wolf = t.gameObject;
    }

    /// <summary>
    /// Linear search over every den's wolves by squared XZ distance, skipping dying ones; returns
    /// null when none qualify.
    /// </summary>
    internal static WolfData ClosestWolf( Vector3 pos )
    {
        WolfData wolf = null;
        float dist = float.MaxValue;
        for (int i = 0; i < wolves.Count; i++)
        {
            WolfData data = wolves.data[i];
            if (data.IsInvalid())
            {
                continue;
            }

            var currDist = Mathff.DistSqrdXZ( data.pos, pos );
            if (currDist < dist)
            {
                dist = currDist;
                wolf = data;
            }
        }

        return wolf;
    }

    public static int territory = 2;
    public float cooldownTime = 5.0f;
    public override void OnEnableInternal()
    {
        wolfDens.Add( this );
        base.OnEnableInternal();
    }
    /// <summary>
    /// Clears the wolf-territory flag on the same tiles the first Tick marked, then unregisters the
    /// den and removes its wolves from the global list.
    /// </summary>
    public override void OnDisableInternal()
    {
        // Remove gray cave area
        Vector3 origin = transform.position + new Vector3( 0.5f, 0, 0.5f );
        World.inst.ForEachTileTouchingRadius( origin, territory, ( x, z, c ) => {
            c.wolfTerritory = false;
          } );

        wolfDens.Remove( this );
        for (int i = 0; i < wolfData.Count; i++)
        {
            wolves.Remove( wolfData.data[i] );
        }
        base.OnDisableInternal();
    }

    /// <summary>
    /// Side effects fire only on a real transition: entering Attack restarts the lunge timer and
    /// entering Dying plays gibs once. The new status is stored either way.
    /// </summary>
    void ChangeStatus( int i, Status newStatus )
    {
        if (newStatus != wolfData.data[i].status)
        {

            if (newStatus == Status.Attack)
            {
                wolfData.data[i].currAttackTime = 0;
            }

            if (newStatus == Status.Dying)
            {
                EffectsMan.inst.GibsEffect.CreateAndPlay( wolfData.data[i].pos );
            }
        }

        wolfData.data[i].status = newStatus;
    }

    bool firstUpdate = true;
    public float rotSpeed = 90;
    public float attackTime = 0.25f;
    float bounceMagnitude = 0.05f;
    List<WolfData> deferredRemoval = new List<WolfData>();
    public override void Tick( float dt )
    {
        // ---- Check for some global wolf events

        // Tick npc target update
        targetUpdate.Update();
        bool targetUpdateTrigger = targetUpdate.Trigger();

        // Randomly rotate the top parent, so the wolves move differently per den
        if (firstUpdate)
        {
            // The den's grid index picks one of four 90-degree turns; a den at x 5, z 3 with
            // GridHeight 100 gives 305, and 305 % 4 = 1, so 90 degrees.
            int ptHash = (int)transform.position.z * World.inst.GridHeight + (int)transform.position.x;
            transform.GetChild(0).localRotation = Quaternion.Euler( 0, (ptHash % 4) * 90.0f, 0 );
            wanderPos = transform.position;

            // Reveal gray cave area
            Vector3 origin = transform.position + new Vector3( 0.5f, 0, 0.5f );
            // Marks tiles around the centre of the den's tile as wolf territory; OnDisableInternal
            // clears them again.
            World.inst.ForEachTileTouchingRadius( origin, territory, ( x, z, c ) => {
                c.wolfTerritory = true;
            } );
            firstUpdate = false;
        }

        // Wolf respawn timer
        int countWolfBeforeTick = 0;
        // Below 12 wolves, time accumulates and a new wolf appears after more than 800 seconds; at
        // 12 or more the timer pauses but keeps its value.
        if (WolfCount() < 12)
        {
            wolfSpawnTime+= dt;
            if (wolfSpawnTime > 800)
            {
                AddWolf();
                wolfSpawnTime = 0;
            }
        }

        // ---- Tick the wolves
        for (int i = 0; i < wolfData.Count; i++)
        {
            // Target is no longer valid, release it
            if ((wolfData.data[i].target == null)
                || wolfData.data[i].target.Equals(null)
                || wolfData.data[i].target.IsInvalid())
            {
                // The Equals(null) test also catches a destroyed Unity object still referenced
                // through the interface.
                wolfData.data[i].target = null;
            }

            // Out of bounds, release it
            if ((wolfData.data[i].target == null)
                || (wolfData.data[i].target != null && Mathff.DistSqrdXZ( wolfData.data[i].target.GetPosition(), transform.position ) > (territory+1)*(territory + 1)))
            {
                // A target farther than territory + 1 from the den (squared distance above 9 with
                // territory 2) is dropped. A null target always lands here and resets the wolf to
                // Wander, so the Chase and Attack cases below never see a null target.
                wolfData.data[i].target = null;
                ChangeStatus( i, Status.Wander );
            }

            // Kill off the wolf
            if ( wolfData.data[i].life <= 0)
            {
                // Dying wolves are queued and removed after the loop so indices stay valid during
                // iteration.
                ChangeStatus( i, Status.Dying );
            }
            
            switch (wolfData.data[i].status)
            {
                case Status.Wander:
                    countWolfBeforeTick++;
                    Vector3 wanderPosition = wanderPos + wolfData.data[i].subTileOffset;
                    // Wandering moves at a third of den speed, scaled by the wolf's own factor,
                    // toward the den's shared wander point plus the wolf's sub-tile offset.
                    float distance = MoveToward(i, wanderPosition, dt * wolfSpeed * 0.33f * wolfData.data[i].speed);

                    if ( distance <= 0 )
                    {
                        // One wolf reaching its point picks a new point for the whole den.
                        GetNewWanderPos();
                    }
                    else
                    {
                        wolf[i].rotation = Quaternion.RotateTowards( wolf[i].rotation, Quaternion.LookRotation( wanderPosition - wolf[i].position), dt * rotSpeed );
                    }

                    wolfData.data[i].cooldownTime -= dt;
                    wolfData.data[i].villagerCooldownTime -= dt;

                    if (wolfData.data[i].cooldownTime <= 0)
                    {

                        // Targets are only searched on frames the updater fires, and only after
                        // this wolf's attack cooldown has run out.
                        if (targetUpdateTrigger)
                        {
                            wolfData.data[i].target = AcquireTarget( i );
                        }

                        // Acquired new target
                        if (wolfData.data[i].target != null)
                        {
                            // If target villager --> check if we're off villager killing cool down
                            bool targetAllowed = true;
                            // A villager target is kept but not chased while the villager kill
                            // cooldown runs.
                            if ((wolfData.data[i].target is Villager) && wolfData.data[i].villagerCooldownTime > 0)
                                 targetAllowed = false;

                            if (targetAllowed)
                                ChangeStatus(i, Status.Chase);
                        }
                    }

                    // Heal damage over time
                    wolfData.data[i].life += dt * 1/120.0f;
                    // Regeneration is 1/120 life per second, so refilling from half health (3.125)
                    // to the 6.25 cap takes 375 seconds.
                    if (wolfData.data[i].life > maxLife) wolfData.data[i].life = maxLife;

                    break;
                case Status.Chase:
                    float distToDest = MoveToward( i, wolfData.data[i].target.GetPosition(), dt * wolfSpeed );
                    wolf[i].rotation = Quaternion.RotateTowards( wolf[i].rotation, Quaternion.LookRotation( wolfData.data[i].target.GetPosition() - wolf[i].position ), dt * rotSpeed );
                    // Within 0.3 units of the target the wolf switches to Attack.
                    if (distToDest < 0.3f)
                    {
                        ChangeStatus( i, Status.Attack );
                    }
                    break;
                case Status.Attack:
                    wolf[i].rotation = Quaternion.RotateTowards( wolf[i].rotation, Quaternion.LookRotation( wolfData.data[i].target.GetPosition() - wolf[i].position ), dt * rotSpeed );
                    // Lunge offset toward the target, 0.1 long and scaled by the attack curve at
                    // the clamped attack time; it only shifts the drawn position, not pos.
                    wolfData.data[i].attackVec = wolfData.data[i].target.GetPosition() - wolfData.data[i].pos;
                    wolfData.data[i].attackVec.Normalize();
                    wolfData.data[i].attackVec *= 0.1f;
                    wolfData.data[i].attackVec *= attackAnim.Evaluate( Mathff.Clamp01( wolfData.data[i].currAttackTime ) );
                    // currAttackTime grows by dt / attackTime, so with attackTime 0.25 the bite
                    // lands after about a quarter second.
                    if (wolfData.data[i].currAttackTime > 1.0f)
                    {
                        if ( wolfData.data[i].target is Villager)
                        {
                            Villager targetVillager = wolfData.data[i].target as Villager;

                            // Release opponent
                            for (int j = 0; j < wolfData.Count; j++)
                            {
                                // Every wolf of this den lets go of the villager before it is
                                // destroyed.
                                if (wolfData.data[j].target == targetVillager)
                                {
                                    wolfData.data[j].target = null;
                                }
                            }
                            
                            KingdomLog.TryLog( "wolfkill",
                                string.Format( I2.Loc.ScriptLocalization.WolfKillPeasant, targetVillager.name ), KingdomLog.LogStatus.Warning, 0.0f, targetVillager.pos );
                            Player.inst.DestroyPerson( targetVillager );
                            EffectsMan.inst.GibsEffect.CreateAndPlay( targetVillager.pos + new Vector3( 0, 0, 0 ) );

                            // Cooldown for villager kills to avoid endless killing empty village
                            for (int j = 0; j < wolfData.Count; j++)
                            {
                                // The kill cooldown is set for the entire den, not just the wolf
                                // that killed.
                                wolfData.data[j].villagerCooldownTime = coolDownTimeVillagerKill;
                            }
                        }
                        else
                        {
                            // Non-villager targets take 1 damage per bite.
                            wolfData.data[i].target.TakeProjectileDamage( 1, wolfData.data[i].pos, wolfData.data[i].attackVec );
                        }
                        // After a bite the wolf waits coolDownTimeUnitAttack before searching
                        // again, and the den gets a new wander point.
                        wolfData.data[i].cooldownTime = coolDownTimeUnitAttack;
                        wolfData.data[i].target = null;
                        ChangeStatus( i, Status.Wander );
                        GetNewWanderPos();

                    }
                    wolfData.data[i].currAttackTime += dt / attackTime;
                    break;
                case Status.Dying:
                    deferredRemoval.Add( wolfData.data[i] );
                    break;
            }

            // Drawn position is the simulated position plus the lunge offset plus a bounce from
            // the shared walk curve; animTime advances 5 per second and wraps at 1, so one bounce
            // lasts 0.2 seconds.
            wolf[i].position = wolfData.data[i].pos + wolfData.data[i].attackVec + new Vector3( 0, Player.inst.walkBounce.Evaluate( wolfData.data[i].animTime ) * bounceMagnitude, 0 );
            wolfData.data[i].animTime += dt * 5.0f;

            if (wolfData.data[i].animTime >= 1.0f)
            {
                wolfData.data[i].animTime = 0;
            }
        }

        for (int i = 0; i < deferredRemoval.Count; i++)
        {
            // Removing by reference from both lists keeps them aligned.
            wolf.Remove( deferredRemoval[i].wolf.transform );
            Destroy( deferredRemoval[i].wolf );

            wolfData.Remove( deferredRemoval[i] );
        }
        deferredRemoval.Clear();

        // With no wolves left, the den object is destroyed and an empty cave is registered at its
        // grid cell.
        if (wolfData.Count == 0)
        {
            Destroy( gameObject );
            World.inst.AddEmptyCave( (int)transform.position.x, (int)transform.position.z );
        }
        base.Tick( dt );
    }

    /// <summary>
    /// Moves the wolf's simulated position by at most amt and returns the remaining XZ distance,
    /// which is 0 on arrival.
    /// </summary>
    float MoveToward( int i, Vector3 pos, float amt )
    {
        wolfData.data[i].pos = Mathff.MoveTowards( wolfData.data[i].pos, pos, amt );
        Vector3 mag = pos - wolfData.data[i].pos;
        mag.y = 0;
        float magnitude = Mathff.MagnitudeXZ( mag );
        if (magnitude > 0)
        {
            mag /= magnitude;
        }

        return magnitude;
    }

    Vector3 wanderPos;
    float cooldown = 0;
    int prevWanderX;
    int prevWanderZ;
    ArrayExt<Cell> scratch = new ArrayExt<Cell>( 9 );
    /// <summary>
    /// Picks a random non-water cell in the square of half-width territory - 1 around the den
    /// centre, trying up to 20 times and rerolling a cell equal to the previous target; if every
    /// try fails, the previous coordinates are kept.
    /// </summary>
    void GetNewWanderPos()
    {
        scratch.ClearFast();


        Vector3 origin = transform.position + new Vector3(0.5f, 0, 0.5f);
        int minx = (int)origin.x - (territory-1);
        int minz = (int)origin.z - (territory-1);
        int maxx = (int)origin.x + (territory-1);
        int maxz = (int)origin.z + (territory-1);

        int targetX = prevWanderX;
        int targetZ = prevWanderZ;
        int cooldown = 20;
        while (targetX == prevWanderX && targetZ == prevWanderZ && cooldown > 0)
        {
            int x = SRand.Range( minx, maxx + 1 );
            int z = SRand.Range( minz, maxz + 1 );
            Cell c = World.inst.GetCellData( x, z );
            if (c.Type == ResourceType.Water)
            {
                cooldown--;
                continue;
            }
            else
            {
                targetX = x;
                targetZ = z;
                cooldown--;
            }
        }

        float px = ((float)targetX) + 0.5f;
        float pz = ((float)targetZ) + 0.5f;
        float distorigin = Mathf.Sqrt( (px - origin.x) * (px - origin.x) + (pz - origin.z) * (pz - origin.z) );
        // Points farther than territory - 1 are pulled to one unit from the centre. With territory
        // 2 and a den at x 10, z 20, the centre is 10.5, 20.5; cell 11, 21 has centre 11.5, 21.5
        // at distance about 1.41, so it becomes 11.21, 21.21 and then cell 11, 21.
        if (distorigin > territory - 1)
        {
            float ux = ((float)px - origin.x) / distorigin;
            float uz = ((float)pz - origin.z) / distorigin;

            px = origin.x + ux;
            pz = origin.z + uz;
        }

        px = Mathff.Clamp( px, 1, World.inst.GridWidth-2 );
        pz = Mathff.Clamp( pz, 1, World.inst.GridHeight-2 );

        // Clamped to stay one tile from the map edge; wanderPos is a cell corner, and each wolf's
        // sub-tile offset spreads the pack inside that cell.
        wanderPos = new Vector3( (int)px, 0, (int)pz);

        for (int i = 0; i < wolfData.Count; i++)
        {
            // Every wolf gets a fresh offset for the new cell.
            wolfData.data[i].subTileOffset = new Vector3( SRand.Range( 0.0f, 1.0f ), 0, SRand.Range( 0.0f, 1.0f ) );
        }
    }

    /// <summary>
    /// Priority: the closest damageable within territory * 2 is taken if closer than territory;
    /// otherwise a siege monster whose squared distance is below territory; otherwise the nearest
    /// eligible villager in the grid square around the den, or null.
    /// </summary>
    IProjectileHitable AcquireTarget( int idx )
    {
        Vector3 pos = transform.position;

        // The filter rejects a candidate already chosen by any other wolf of this den, so the
        // first search prefers an untargeted victim.
        IProjectileHitable target = UnitSystem.inst.GetClosestDamageable( pos, -1, territory * 2, ( t ) => {
            for (int i = 0; i < wolfData.Count; i++)
            {
                // Don't target your own brethren
                if (i == idx) continue;

                if (wolfData.data[i].target == t) return false;
            }
            return true;
        } );

        if (target == null)
        {
            // Second search without the filter, so wolves can share a target when nothing else is
            // in range.
            target = UnitSystem.inst.GetClosestDamageable( pos, -1, territory * 2, null );
        }

        // If the closest enemy is closer than a house, attack it first.
        if ((target != null) && Mathff.Dist(target.GetPosition(), pos) < territory)
            return target;

        // Lack of summoned troops/civilian buildings in proximity, attack monsters
        SiegeMonster monster = SiegeMonster.ClosestMonster( pos );
        if (monster != null && Mathff.DistSqrd( monster.transform.position, pos ) < territory)
            return monster;

        // No nearby monster, attack low priority targets (civilians in city)
        int minX = Mathff.Clamp( (int)pos.x - territory, 0, World.inst.GridWidth - 1 );
        int minZ = Mathff.Clamp( (int)pos.z - territory, 0, World.inst.GridHeight - 1 );
        int maxX = Mathff.Clamp( (int)pos.x + territory, 0, World.inst.GridWidth - 1 );
        int maxZ = Mathff.Clamp( (int)pos.z + territory, 0, World.inst.GridHeight - 1 );

        float closestDist = float.MaxValue;
        IProjectileHitable closestTarget = null;
        for (int z = minZ; z <= maxZ; z++)
        {
            for (int x = minX; x <= maxX; x++)
            {
                ArrayExt<Villager> actors = World.inst.GetVillagersAt( x, z );
                for (int k = 0; k < actors.Count; k++)
                {

                    // Skips paralyzed villagers, army units and workers of forester buildings.
                    if (actors.data[k].paralyzed) continue;

                    if (actors.data[k].ArmyUnit != null) continue;

                    if (actors.data[k].job != null && actors.data[k].job.employer is Building && ((actors.data[k].job.employer as Building).uniqueNameHash == foresterHash))
                    {
                        // Do not kill foresters (side effect: wolves donot aggro to chosen forest based on tree density)
                        continue;
                    }

                    var currDist = Mathff.DistSqrdXZ( actors.data[k].pos, pos );
                    if (currDist < closestDist)
                    {
                        closestTarget = actors.data[k];
                        closestDist = currDist;
                    }
                }
            }
        }

        return closestTarget;
    }

    /// <summary>
    /// Stores the den's grid position and wolf count; Unpack rebuilds the wolves through
    /// SetWolfCount, so each gets fresh random state.
    /// </summary>
    [System.Serializable]
    public class WolfDenSaveData : SaveClass<WolfDen, WolfDenSaveData>
    {
        public int x, z;
        public int wolfCount;

        public override WolfDenSaveData Pack( WolfDen obj )
        {
            this.x = (int)obj.transform.position.x;
            this.z = (int)obj.transform.position.z;
            this.wolfCount = obj.WolfCount();
            return this;
        }

        public override WolfDen Unpack( WolfDen obj )
        {
            obj.SetWolfCount( this.wolfCount );
            return obj;
        }
    }
}
