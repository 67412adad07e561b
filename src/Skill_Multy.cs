/*
 * Composite skill that activates each listed skill in order, interval seconds apart, with the
 * owner and target it was given. The caller's option is stored here and the base activation
 * receives an empty one, so OnActive, OnAfterDelay and OnEnd fire from this coroutine. Only OnHit
 * is passed on to each child.
 */
using System.Collections;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Multy : Skill
{
    [SerializeField] [UsedImplicitly] private Skill[] skills;
    [SerializeField] [UsedImplicitly] private float interval;

    private Option option;
    private Option eachOption;
    private Character activedOwner;
    private IHitableObject activedTarget;


    public override bool isNoDelay
    {
        get { return false; }
    }

    public override bool Active(Character owner, Option option, IHitableObject target = null)
    {
        activedOwner = owner;
        activedTarget = target;
        this.option = option;
        this.eachOption = new Option()
        {
            OnHit = this.option.OnHit, 
        };

        return base.Active(owner, new Option(), target);
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        StartCoroutine(Activing());
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        StartCoroutine(Activing());
    }

    private IEnumerator Activing()
    {
        isActiving = true;
        if (option.OnActive != null)
        {
            option.OnActive();
        }

        for (var i = 0; i < skills.Length; i++)
        {
            // Children are started without waiting for them to finish; only interval separates
            // them.
            skills[i].Active(activedOwner, eachOption, activedTarget);
            yield return new WaitForSeconds(interval);
        }


        if (option.OnAfterDelay != null)
        {
            option.OnAfterDelay();
        }

        // OnEnd fires status.afterDelay seconds after OnAfterDelay.
        yield return new WaitForSeconds(status.afterDelay);

        if (option.OnEnd != null)
        {
            option.OnEnd();
        }
        isActiving = false;
    }
}
