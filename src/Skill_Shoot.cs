/*
 * Fires through a Shooter, aimed either by target tags or at a target's position, and keeps the
 * resulting bullet in shootedBullet for subclasses. Skin changes reach the shooter only when the
 * base accepts them.
 */
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Shoot : Skill
{
    [Header("Skill_Shoot")]
    [SerializeField] [UsedImplicitly] private Shooter shooter;
    protected Bullet shootedBullet;

    public override bool SetSkin(string skinName)
    {
        if (!base.SetSkin(skinName))
        {
            return false;
        }

        shooter.SetSkin(skinName);

        return true;
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        shootedBullet = shooter.Shoot(attack, targetTags);
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        shootedBullet = shooter.Shoot(attack, targetTags, target.GetPosition());
    }
}
