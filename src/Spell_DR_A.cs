/*
 * Pooled emitter whose Cast shows it and plays the cast animation, which also happens on spawn.
 * Stop triggers the launch animation, Shoot delegates to its Shooter, and Disable hides it.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;


public class Spell_DR_A : PoolableObject
{
    [SerializeField] [UsedImplicitly] private Animator animator;
    [SerializeField] [UsedImplicitly] private Shooter shooter;

    public override void OnSpawn()
    {
        base.OnSpawn();
        Cast();
    }

    public void Cast()
    {
        gameObject.SetActive(true);
        animator.SetTrigger("cast");
    }

    public void Stop()
    {
        animator.SetTrigger("launch");
    }

    public Bullet Shoot(Attack attack, TargetTags targetTags)
    {
        return shooter.Shoot(attack, targetTags);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
