/*
 * Runs a looping volley: both Spell_DR_A emitters play their cast animation, and after delay
 * seconds a coroutine repeatedly fires three bullets from the bottom emitter and then three from
 * the top. Each bullet is nudged vertically by shortDisatnce, and each shot plays the fire sound.
 * The coroutine handle is kept so the after-delay handler added in Awake can stop the loop and
 * trigger both emitters' launch animation. The firing loop has no exit of its own and only ends
 * through that handler.
 */
using System;
using System.Collections;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;


public class Skill_Dragon_B : Skill
{
    [SerializeField] [UsedImplicitly] private float shortDisatnce;
    [SerializeField] [UsedImplicitly] private float shortInterval;
    [SerializeField] [UsedImplicitly] private float longInterval;
    [SerializeField] [UsedImplicitly] private Spell_DR_A top;
    [SerializeField] [UsedImplicitly] private Spell_DR_A bottom;
    [SerializeField] [UsedImplicitly] private AudioClip fireSound;

    /// <summary>
    /// Set by Active and read by the OnAfterDelay handler, which stops the endless Firing loop
    /// through it.
    /// </summary>
    private Coroutine firing;
    [SerializeField] [UsedImplicitly] private float delay = 1.5f;
    
    protected override void Awake()
    {
        base.Awake();
        OnAfterDelay += () =>
        {
            StopCoroutine(firing);
            top.Stop();
            bottom.Stop();
        };
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        firing = StartCoroutine(Firing(attack, targetTags));
    }

    private IEnumerator Firing(Attack attack, TargetTags targetTags)
    {
        top.Cast();
        bottom.Cast();

        // Leaves delay seconds (1.5 by default) for the cast animation before the first shot.
        yield return new WaitForSeconds(delay);

        while (true)
        {
            AudioManager.PlaySound(fireSound);
            // Bottom shots are offset down, up, down: with shortDisatnce 0.5 their y changes are
            // -0.5, +0.5 and -0.5. The top burst below goes up, down, up.
            var bullet = bottom.Shoot(attack, targetTags);
            bullet.transform.position += new Vector3(0, -shortDisatnce);
            
            yield return new WaitForSeconds(shortInterval);
            
            AudioManager.PlaySound(fireSound);
            bullet = bottom.Shoot(attack, targetTags);
            bullet.transform.position += new Vector3(0, shortDisatnce);
            
            yield return new WaitForSeconds(shortInterval);
            
            AudioManager.PlaySound(fireSound);
            bullet = bottom.Shoot(attack, targetTags);
            bullet.transform.position += Vector3.down * shortDisatnce;
            
            // The longer pause separates the bottom burst from the top one, so one pass takes four
            // shortInterval waits plus two longInterval waits.
            yield return new WaitForSeconds(longInterval);
            
            AudioManager.PlaySound(fireSound);
            bullet = top.Shoot(attack, targetTags);
            bullet.transform.position += Vector3.up * shortDisatnce;
            
            yield return new WaitForSeconds(shortInterval);
            
            AudioManager.PlaySound(fireSound);
            bullet = top.Shoot(attack, targetTags);
            bullet.transform.position += Vector3.down * shortDisatnce;
            
            yield return new WaitForSeconds(shortInterval);
            
            AudioManager.PlaySound(fireSound);
            bullet = top.Shoot(attack, targetTags);
            bullet.transform.position += Vector3.up * shortDisatnce;
            
            yield return new WaitForSeconds(longInterval);
        }
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        throw new System.NotImplementedException();
    }
}
