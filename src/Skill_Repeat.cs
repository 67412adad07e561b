/*
 * Repeats one child skill a random number of times between minRepeat and maxRepeat inclusive,
 * waiting for each run's OnEnd plus interval before starting the next. The caller's option is held
 * here while the base receives an empty one, so OnActive, OnAfterDelay and OnEnd fire from this
 * coroutine. Only OnHit is forwarded to the child runs.
 */
using System.Collections;
using JetBrains.Annotations;
using UnityEngine;

public class Skill_Repeat : Skill
{
    [Header("Repeat")] 
    [SerializeField] [UsedImplicitly] private Skill skill;
    [SerializeField] [UsedImplicitly] private int minRepeat;
    [SerializeField] [UsedImplicitly] private int maxRepeat;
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
            OnHit = this.option.OnHit
        };

        return base.Active(owner, new Option(), target);
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        StartCoroutine(Attacking());
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        StartCoroutine(Attacking());
    }

    private IEnumerator Attacking()
    {
        isActiving = true;
        if (option.OnActive != null)
        {
            option.OnActive();
        }

        // Integer Random.Range excludes its upper bound, hence the +1: min 2 and max 4 yield 2, 3
        // or 4.
        var repeat = Random.Range(minRepeat, maxRepeat + 1);

        var isEachActiving = false;
        // The child's OnEnd clears the flag that WaitWhile polls, so a child that never raises
        // OnEnd holds the loop indefinitely.
        eachOption.OnEnd += () => isEachActiving = false;

        for (var i = 0; i < repeat; i++)
        {
            isEachActiving = true;
            skill.Active(activedOwner, eachOption, activedTarget);
            yield return new WaitWhile(() => isEachActiving);
            yield return new WaitForSeconds(interval);
        }


        if (option.OnAfterDelay != null)
        {
            option.OnAfterDelay();
        }

        yield return new WaitForSeconds(status.afterDelay);

        if (option.OnEnd != null)
        {
            option.OnEnd();
        }
        isActiving = false;
    }
}
