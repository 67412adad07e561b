/*
 * Runs a nova skill. Before the delay it purrs twice. On activation the caster plays its cast
 * animation, and after castingTime the nova area appears at novaSrc and tweens to novaDst over
 * movingTime. After a further flyingTime it plays the nova effect, applies the circle area hit
 * with the attack and triggers the bomb animation. It then hides the nova 0.2 seconds later and
 * resets its scale. status.delay is kept as the sum of casting, moving and flying time.
 */
using System.Collections;
using DG.Tweening;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Grump_C : Skill 
{
    [SerializeField] [UsedImplicitly] private Animator grAnimator;
    [SerializeField] [UsedImplicitly] private Animator novaAnimator;

    [Header("Nova")]
    [SerializeField] [UsedImplicitly] private Transform novaSrc;
    [SerializeField] [UsedImplicitly] private Transform novaDst;
    [SerializeField] [UsedImplicitly] private Skill_AreaHit_Circle nova;
    [SerializeField] [UsedImplicitly] private float initialSize;

    [OnValueChanged("UpdateDelay")]
    [SerializeField] [UsedImplicitly] private float castingTime;
    [Header("Delay")]
    [OnValueChanged("UpdateDelay")]
    [SerializeField] [UsedImplicitly] private float movingTime;
    [OnValueChanged("UpdateDelay")]
    [SerializeField] [UsedImplicitly] private float flyingTime;

    [SerializeField] [UsedImplicitly] private AudioClip purrSound;

    /// <summary>
    /// Two purrs, one second apart.
    /// </summary>
    private const int purrCount = 2;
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
        grAnimator.SetTrigger("Cast");

        yield return new WaitForSeconds(castingTime);

        grAnimator.SetTrigger("Attack");

        nova.gameObject.SetActive(true);
        nova.transform.position = novaSrc.transform.position;

        nova.transform.DOMove(novaDst.position, movingTime);

        yield return new WaitForSeconds(movingTime);

        // The nova waits at novaDst for flyingTime after the move ends before it detonates.
        yield return new WaitForSeconds(flyingTime);

        EffectAnimator.Play("nova", nova.transform.position);
        nova.Active(attack, targetTags);
        novaAnimator.SetTrigger("Bomb");

        yield return new WaitForSeconds(0.2f);

        nova.gameObject.SetActive(false);
        // Resets the scale to one, so each cast starts from unit scale whatever the previous one
        // left.
        nova.transform.localScale = Vector3.one;
    }

    private void UpdateDelay()
    {
        // Example: casting 0.5, moving 1 and flying 0.3 give 1.8 seconds, the time from activation
        // to detonation.
        status.delay = movingTime + castingTime + flyingTime;
    }
}
