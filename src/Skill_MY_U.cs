/*
 * Runs a timed frenzy. For during seconds (10 by default) the owner's animators run at
 * animatorSpeed, a buff is applied, and each attack hit charges the champion. Every attackInterval
 * it repeats the sword effect, attack sounds, the attack animation and the box area hit, stopping
 * early if the owner dies. Afterwards animator speeds return to 1, the buff is removed, and
 * invincibility ends three seconds later. OnDestroy removes a still-applied buff and stops the
 * loop sound.
 */
using System.Collections;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;


public class Skill_MY_U : Skill
{
    private const string buffId = "my_u";
    [SerializeField] [UsedImplicitly] private Skill_AreaHit_Box area;
    [SerializeField] [UsedImplicitly] private AudioClip[] attackSounds;
    /// <summary>
    /// Non-null only while the buff is applied; OnDestroy relies on this to decide whether to
    /// remove it.
    /// </summary>
    private Buff buff;

    [Header("My U")]
    [SerializeField] [UsedImplicitly] private float during = 10;
    [SerializeField] [UsedImplicitly] private float animatorSpeed = 3;
    [SerializeField] [UsedImplicitly] private float attackInterval = 0.3f;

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
        PlayLoopSound();

        var animators = owner.GetComponentsInChildren<Animator>();
        animators.ForEach((a) => a.speed = animatorSpeed);

        buff = new Buff(buffId);
        ((Champion)owner).AddBuff(buff);

        var startTime = Time.time;
        attack.OnHit += ((Champion)owner).Charge;
        owner.Invinsible(true, this);

        // Example: a during of 10 and an attackInterval of 0.3 give about 34 attack steps,
        // starting at 0, 0.3 and so on up to 9.9.
        while (Time.time < startTime + during)
        {
            if (owner.isDead)
            {
                break;
            }

            Attack(attack, targetTags);
            // Together with the sound played inside Attack, each step plays two random attack
            // sounds.
            AudioManager.PlaySound(attackSounds.Random());
            yield return new WaitForSeconds(attackInterval);
        }

        StopLoopSound();
        animators.ForEach((a) => a.speed = 1);
        ((Champion)owner).RemoveBuff(buff);

        buff = null;

        isActiving = false;

        yield return new WaitForSeconds(3f);
        owner.Invinsible(false, this);
    }

    private void Attack(Attack attack, TargetTags targetTags)
    {
        ((MasterYi)owner).GenSwordEffect();
        AudioManager.PlaySound(attackSounds.Random());
        owner.animator.Attack();
        area.Active(attack, targetTags);
    }

    private void OnDestroy()
    {
        if (buff != null)
        {
            ((Champion)owner).RemoveBuff(buff);
        }

        StopLoopSound();
    }
}
