/*
 * Applies the box area hit. Every target the attack reports hitting is cast to Character and
 * knocked back by force.
 */
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;


public class Skill_KnockBack : Skill
{
    [SerializeField] [UsedImplicitly] private Vector2 force;
    [SerializeField] [UsedImplicitly] private Skill_AreaHit_Box area;

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        // Subscribed before the area fires, so hits raised during area.Active are caught.
        attack.OnHit += KnockBack;
        area.Active(attack, targetTags);
    }

    private void KnockBack(IHitableObject target)
    {
        ((Character)target).KnockBack(force);
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        throw new System.NotImplementedException();
    }
}
