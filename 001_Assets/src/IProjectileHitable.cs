/*
 * Contract for projectile targets: radius, position, velocity, position predicted after a time,
 * damage intake and validity check.
 */
using UnityEngine;

public interface IProjectileHitable
{
    float GetRadius();
    Vector3 GetPosition();
    Vector3 GetVelocity();
    Vector3 GetPredictedPosition(float time);
    void TakeProjectileDamage(float dmg, Vector3 sourcePos, Vector3 incomingVel);

    bool IsInvalid();
}
