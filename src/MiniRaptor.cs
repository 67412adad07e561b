/*
 * A monster whose collide skill object is switched on only while its basic attack runs, moving
 * faster during it. SkillA hooks StartA and EndA into the skill option; the OnDead handler and
 * Dead switch the collide object off, and Resurrection switches it back on.
 */
using UnityEngine;

public class MiniRaptor : Monster
{
    [SerializeField] Skill_Collide collide;
    /// <summary>
    /// A multiplier on status.speed during the attack: speed 4 becomes 4.8 at 1.2.
    /// </summary>
    [SerializeField] float attackSpeed = 1.2f;
	
    public override bool SkillA(Skill.Option option, IHitableObject target = null)
    {
        // The handlers are attached before Active so the skill can call them for this attack.
        option.OnActive += StartA;
        option.OnEnd += EndA;
        if (!this.skillA.Active(this, option)) {
            return false;
        }
        isAttacking = false;
        return true;
    }

    protected override void Awake()
    {
        base.Awake();
        base.OnDead += () =>
        {
            collide.gameObject.SetActive(false);
        };
    }

    public override void Resurrection()
    {
		base.Resurrection();
        collide.gameObject.SetActive(true);
    }

    public override bool Dead()
    {
        if (!base.Dead()) {
            return false;
        }
        collide.gameObject.SetActive(false);
        return true;
    }

    void EndA()
    {
        collide.gameObject.SetActive(false);
        SetSpeed(status.speed);
    }

    /// <summary>
    /// Pairs with EndA, which restores the collider state and normal speed.
    /// </summary>
    void StartA()
    {
        collide.gameObject.SetActive(true);
        SetSpeed(status.speed * attackSpeed);
    }
}
