/*
 * Casts a single Spell_DR_A emitter, waits castingTime, then shoots from it every shootInterval
 * until the after-delay handler added in Awake stops the coroutine and triggers the emitter's
 * launch animation.
 */
using System.Collections;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;


public class Skill_Dragon_C : Skill
{
    [SerializeField] [UsedImplicitly] private float shootInterval;
    [SerializeField] [UsedImplicitly] private Spell_DR_A spell;

    /// <summary>
    /// Kept so the after-delay handler can stop the otherwise endless firing loop.
    /// </summary>
    private Coroutine firing;
    [SerializeField] [UsedImplicitly] private float castingTime = 1f;

    protected override void Awake()
    {
        base.Awake();
        OnAfterDelay += () =>
        {
            StopCoroutine(firing);
            spell.Stop();
        };
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        firing = StartCoroutine(Firing(attack, targetTags));
    }

    private IEnumerator Firing(Attack attack, TargetTags targetTags)
    {
        spell.Cast();
        yield return new WaitForSeconds(castingTime);
        
        while (true)
        {
            spell.Shoot(attack, targetTags);
            yield return new WaitForSeconds(shootInterval);
        }
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        throw new System.NotImplementedException();
    }
}
