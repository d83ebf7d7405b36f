using UnityEngine;

/// <summary>
/// Drives the ogre's animator and does what its clips would: the walk moves the ogre forward (root motion) with a
/// Step each stride, the attack raises a Hit each swing, sent to the SiegeMonster above it.
/// </summary>
public class ogreanimcontroller : MonoBehaviour
{
    public Animator animator;
    public float fwdVel;
    public float strideLength = 0.6f;
    public float swingTime = 1.6f;

    enum State { Walking, Attacking, Dying }

    State state;
    SiegeMonster monster;
    Vector3 attackPos;
    Quaternion attackRot;
    float blendTime;
    float blend;
    float stride;
    float swing;

    void Awake()
    {
        monster = GetComponentInParent<SiegeMonster>();
    }

    public void TransitionToWalking()
    {
        state = State.Walking;
        animator.SetTrigger("Walk");
    }

    /// <summary>Eases the ogre onto pos facing rot over time seconds, then swings.</summary>
    public void TransitionToAttacking(Vector3 pos, Quaternion rot, float time)
    {
        state = State.Attacking;
        attackPos = pos;
        attackRot = rot;
        blendTime = time;
        blend = 0f;
        swing = 0f;
        animator.SetTrigger("Attack");
    }

    public void TransitionToDying()
    {
        state = State.Dying;
        animator.SetTrigger("Die");
    }

    void Update()
    {
        float dt = Time.deltaTime;
        animator.SetFloat("fwdVel", fwdVel);
        if (state == State.Walking)
        {
            // The walk's root motion: the ogre steps forward at fwdVel along its facing, which SiegeMonster turns.
            monster.transform.position += monster.transform.forward * (fwdVel * dt);
            stride += fwdVel * dt;
            if (stride >= strideLength)
            {
                stride -= strideLength;
                monster.SendMessage("Step", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (state == State.Attacking)
        {
            Transform t = monster.transform;
            if (blend < 1f)
            {
                blend = blendTime > 0f ? Mathf.Clamp01(blend + dt / blendTime) : 1f;
                t.position = Vector3.Lerp(t.position, attackPos, blend);
                t.rotation = Quaternion.Slerp(t.rotation, attackRot, blend);
            }
            swing += dt;
            if (swing >= swingTime)
            {
                swing -= swingTime;
                monster.SendMessage("Hit", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
