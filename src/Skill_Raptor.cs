/*
 * Leap aimed at one target. If useCast is set, it plays a cast animation and waits castingTime. It
 * then plays the attack sound and animation and moves the owner horizontally in its facing
 * direction, flyingDistance in total, over flyingTime seconds.
 */
using System.Collections;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Raptor : Skill
{
    [Header("Flying")]
    [SerializeField] [UsedImplicitly] private Animator animator;

    [SerializeField] [UsedImplicitly] private bool useCast;
    [ShowIf("useCast", true)]
    [SerializeField] [UsedImplicitly] private float castingTime;
    [SerializeField] [UsedImplicitly] private float flyingDistance;
    
    [SerializeField] [TabGroup("Sound", order: 0)]  private AudioClip attackSound;

    [ReadOnly]
    [ShowInInspector]
    private float flyingTime
    {
        get { return status.delay - castingTime - 0.1f; }
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        throw new System.NotImplementedException();
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        StartCoroutine(Flying(target));
    }

    private IEnumerator Flying(IHitableObject target)
    {
        if(useCast)
        {
            animator.SetTrigger("Cast");
            yield return new WaitForSeconds(castingTime);
        }

        AudioManager.PlaySound(attackSound);
        animator.SetTrigger("Attack");

        var endTime = Time.time + flyingTime;
        var dir = target.GetPosition() - transform.position;
        dir.y = 0;

        // Flips dir whenever the target lies on the side the owner is not facing, so the leap goes
        // left at yaw 180 and right otherwise. Example: yaw 0 and a target at x -2 give dir.x +2.
        if(0 < dir.x == (transform.rotation.eulerAngles.y == 180))
        {
            dir = -dir;
        }

        while (Time.time < endTime)
        {
            // Speed is distance over flight time: 4 units over 0.5 seconds is 8 units per second,
            // scaled by each step's delta.
            float delta = flyingDistance / flyingTime * Time.deltaTime;
            owner.transform.position += dir.normalized * delta;
            yield return new WaitForFixedUpdate();
        }
    }
}
