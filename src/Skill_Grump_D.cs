/*
 * Skill whose tag-targeted activation has no effect of its own.
 */
using JetBrains.Annotations;
using UnityEngine;

public class Skill_Grump_D : Skill
{
    protected override void Active(Attack attack, TargetTags targetTags)
    {
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        throw new System.NotImplementedException();
    }
}
