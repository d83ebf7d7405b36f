/*
 * Spawns a projectile from a prefab's pool at a start transform and sends it at the target at a
 * fixed speed of 9. It also draws a red debug line from the position the target is predicted to
 * reach after the straight-line flight time.
 */
using UnityEngine;

public class ProjectileSystem : MonoBehaviour
{
    private void Start()
    {
        ProjectileSystem.inst = this;
    }

    public void FireProjectile(Transform start, IProjectileHitable target, Projectile projectilePrefab)
    {
        Vector3 position = start.position;
        Projectile projectile = projectilePrefab.Alloc(position) as Projectile;
        projectile.Setup(position, this.projectileSpeed, target);
        float magnitude = (position - target.GetPosition()).magnitude;
        float num = magnitude / this.projectileSpeed;
        Vector3 predictedPosition = target.GetPredictedPosition(num);
        Debug.DrawLine(predictedPosition, position, Color.red);
    }

    private void Update()
    {
    }

    public static ProjectileSystem inst;

    private float projectileSpeed = 9f;
}
