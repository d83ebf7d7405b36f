/*
 * Drives a catapult through a four-state loop in Update. TrackingTarget scans a clamped square of
 * cells around the catapult and picks the nearest building standing on a cell with a castle-block
 * or gate category structure. A building near preferredTarget counts as distance zero and wins.
 * Firing swings the arm up to 90 degrees and then spawns a homing projectile. PullingBack lowers
 * the arm to 0, after which the catapult tracks again if manned or idles until it is manned. While
 * a target is set, the whole catapult yaws toward it every frame.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class Catapult : MonoBehaviour
{
    public CatapultProjectile catapultProjectile;
    public Transform arm;
    public Transform projectileXform;

    /// <summary>
    /// These hashes are compared against structure category names by
    /// StructureCompareCategoryNameAll during the target scan.
    /// </summary>
    private static int gateHash = "gateHash".GetHashCode();
    private static int castleblockHash = "castleblock".GetHashCode();

    enum Status
    {
        Idle,
        TrackingTarget,
        Firing,
        PullingBack
    }

    /// <summary>
    /// Starts in TrackingTarget, so a new catapult scans on its first Update.
    /// </summary>
    Status status = Status.TrackingTarget;
    Building target;
    /// <summary>
    /// Arm pitch in degrees, rising toward 90 while firing and falling back to 0 while pulling
    /// back.
    /// </summary>
    float rotation;

    public float pullbackSpeed = 1f;
    public float fireSpeed = 10f;
    public bool manned = true;

    /// <summary>
    /// A building whose centre lies within 0.5 units of this point (squared distance below 0.25) is
    /// scored as distance zero.
    /// </summary>
    internal Vector3 preferredTarget;

    private SfxHandle catapultPullbackSfx;

    void Start()
    {
    }


    void Update()
    {
        float dt = Time.deltaTime;

        if (target != null)
        {
            Building building = target;
            Vector3 dir = building.Center() - transform.position;
            // Atan2 returns radians, so the 90 degree offset is added in radians and the sum is
            // then multiplied by Rad2Deg.
            float angle = -Mathf.Atan2(dir.z, dir.x) + 90f * Mathf.Deg2Rad;
            // Example: a target due +Z gives Atan2(1,0)=π/2, so angle is 0 and yaw 0 (facing +Z);
            // a target due +X gives angle π/2, so yaw is 90.
            transform.rotation = Quaternion.Euler(0, angle * Mathf.Rad2Deg, 0);
        }

        if (catapultPullbackSfx != null && catapultPullbackSfx.Active)
        {
            // The pull-back sound follows the catapult while it is still playing.
            catapultPullbackSfx.Position = transform.position;
        }

        switch (status)
        {
            case Status.Idle:
                // wait until we can regain the crew.
                if (manned)
                {
                    status = Status.TrackingTarget;
                }
                break;

            case Status.PullingBack:
                {
                    // projectile gets hidden when they pull back
                    projectileXform.gameObject.SetActive(false);

                    // At the default pullbackSpeed of 1 the arm drops 1 degree per second, so
                    // returning from 90 takes about 90 s; firing at the default fireSpeed of 10
                    // takes about 9 s.
                    rotation -= dt * pullbackSpeed;
                    arm.localRotation = Quaternion.Euler(rotation, 0, 0);
                    if (rotation <= 0f)
                    {
                        // The projectile mesh reappears once the arm is at rest, ready for the
                        // next shot.
                        projectileXform.gameObject.SetActive(true);
                        if (manned)
                        {
                            status = Status.TrackingTarget; // better be watching for targets now
                        }
                        else
                        {
                            status = Status.Idle; // and they're gonna wait
                        }
                    }
                    break;
                }
            case Status.Firing:
                {                    
                    rotation += dt * fireSpeed;
                    arm.localRotation = Quaternion.Euler(rotation, 0, 0);
                    if (rotation >= 90f)
                    {
                        status = Status.PullingBack;
                        catapultPullbackSfx = SfxSystem.inst.PlayFromBank("CatapultArm", transform.position);

                        // The target may have been destroyed during the swing, so Unity's object
                        // truth test skips spawning in that case.
                        if (target)
                        {
                            // Create allocates a pooled projectile at the arm's projectile
                            // transform and gives it the target to home on.
                            CatapultProjectile p = (CatapultProjectile)catapultProjectile.Create(projectileXform.position, projectileXform.rotation, target);
                        }
                    }
                    break;
                }
            case Status.TrackingTarget:
                {
                    // Example: a catapult at (3,10) on a 64-wide grid scans x 0..9 and z 4..16,
                    // with the edges clamped to the grid.
                    int radius = 6;
					//Select a better range...
					Vector3 pos = transform.position;
					int left = Mathff.Clamp((int)pos.x - radius, 0, World.inst.GridWidth - 1);
					int bottom = Mathff.Clamp((int)pos.z - radius, 0, World.inst.GridHeight - 1);
					int right = Mathff.Clamp((int)pos.x + radius, 0, World.inst.GridWidth - 1);
					int top = Mathff.Clamp((int)pos.z + radius, 0, World.inst.GridHeight - 1);

                    target = null;
                    float minDist = float.MaxValue;
                    for (int x = left; x <= right; ++x)
                    {
                        for (int z = bottom; z <= top; ++z)
                        {
                            // Row-major cell index; out-of-range indices are reported as a custom
                            // analytics event with coordinates and grid size, and the cell is
                            // skipped.
                            int idx = z * World.inst.GridWidth + x;
							if(idx < 0 || idx >= World.inst.GetCellsData().Length)
							{
								//Log event happened.
								Dictionary<string, object> eventValues = new Dictionary<string, object>();
								eventValues.Add("x", x);
								eventValues.Add("z", z);
								eventValues.Add("wwidth", World.inst.GridWidth);
								eventValues.Add("wheight", World.inst.GridHeight);
								Analytics.CustomEvent ("bug_catapult", eventValues);
								continue;
							}
                            Cell cell = World.inst.GetCellDataUnsafe(x, z);

                            // Only the bottom structure can become the target, and only on cells
                            // where some structure matches the castleblock or gate category.
                            Building building = cell.BottomStructure;
                            if (!building)
                            {
                                continue;
                            }

                            if (!cell.StructureCompareCategoryNameAll(castleblockHash) && !cell.StructureCompareCategoryNameAll(gateHash))
                            {
                                continue;
                            }

                            float dist = Mathff.DistSqrdXZ(building.Center(), pos);
                            float prefDist = Mathff.DistSqrdXZ(building.Center(), preferredTarget);
                            if(prefDist < 0.25f)
                                dist = 0;
                            // The radius² limit of 36 makes the real range a circle of radius 6
                            // inside the square, and ties keep the first building found.
                            if (dist < minDist && dist < (radius*radius) )
                            {
                                minDist = dist;
                                target = building;
                            }
                        }
                    }
                    // With no target, status stays TrackingTarget and the scan repeats next frame.
                    if (target)
                    {
                        status = Status.Firing;
                        SfxSystem.inst.PlayFromBank("CatapultProjectile", transform.position);
                    }
                    break;
                }
        }
    }
}
