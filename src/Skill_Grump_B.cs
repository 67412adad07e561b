/*
 * Runs a poison pool skill. Before the delay it purrs a few times. On activation the caster plays
 * its cast animation, and after castingTime the loop sound starts, the attack and poison
 * animations are triggered, and the pool collider's Y scale tweens from zero to poolHeight and
 * back. When that sequence completes, the loop sound stops and the pool is hidden. status.delay is
 * kept equal to the sum of the three phase times.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;


public class Skill_Grump_B : Skill
{
    [SerializeField] [UsedImplicitly] private Animator grAnimator;
    [SerializeField] [UsedImplicitly] private Animator poisonAnimator;
    [SerializeField] [UsedImplicitly] private Skill_Collide pool;

    [SerializeField] [UsedImplicitly] private float poolHeight;

    /// <summary>
    /// Editing any of these three in the inspector recomputes status.delay through UpdateDelay.
    /// </summary>
    [Header("Delay")]
    [OnValueChanged("UpdateDelay")]
    [SerializeField] [UsedImplicitly] private float castingTime;
    [OnValueChanged("UpdateDelay")]
    [SerializeField] [UsedImplicitly] private float fillingTime;
    [OnValueChanged("UpdateDelay")]
    [SerializeField] [UsedImplicitly] private float clearingTime;

    [SerializeField] [UsedImplicitly] private AudioClip purrSound;

    /// <summary>
    /// Purring plays purrSound purrCount times, purrInterval apart: sounds at 0, 1 and 2 seconds.
    /// </summary>
    private const int purrCount = 3;
    private const float purrInterval = 1;

    private void Start()
    {
        OnPreDelay += () =>
        {
            StartCoroutine(Purring());
        };
    }

    private IEnumerator Purring()
    {
        for (int i = 0; i < purrCount; i++)
        {
            AudioManager.PlaySound(purrSound);
            yield return new WaitForSeconds(purrInterval);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Syncs status.delay with the serialized times at load, because OnValueChanged only reacts
        // to inspector edits.
        UpdateDelay();
    }

    private void Purr()
    {
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        StartCoroutine(Activing(attack, targetTags));
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        throw new System.NotImplementedException();
    }

    private IEnumerator Activing(Attack attack, TargetTags targetTags)
    {
        isActiving = true;

        grAnimator.SetTrigger("Cast");

        yield return new WaitForSeconds(castingTime);

        Debug.Log("PlayLoopSound");
        PlayLoopSound();

        grAnimator.SetTrigger("Attack");
        poisonAnimator.SetTrigger("Active");

        pool.gameObject.SetActive(true);
        // A zero duration sets the Y scale to zero at once, so filling always starts from empty.
        pool.transform.DOScaleY(0f, 0);
        var seq = DOTween.Sequence();
        seq.Append(pool.transform.DOScaleY(poolHeight, fillingTime))
            .Append(pool.transform.DOScaleY(0f, clearingTime));
        seq.OnComplete(() =>
        {
             StopLoopSound();
             pool.gameObject.SetActive(false);
        });
        
        // isActiving covers only the casting wait; the fill and clear tweens keep running after it
        // is cleared.
        isActiving = false;
    }

    private void UpdateDelay()
    {
        // Example: casting 1, filling 2 and clearing 0.5 give 3.5 seconds, the time from
        // activation until the pool is hidden.
        status.delay = castingTime + fillingTime + clearingTime;
    }
}
