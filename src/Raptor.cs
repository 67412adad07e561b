/*
 * A jungle monster that chooses by horizontal distance: inside attackRange it uses SkillA, beyond
 * movingRange it uses skill B, and between the two it moves toward the target. When the chosen
 * skill does not fire, it moves instead.
 */
using UnityEngine;

public class Raptor : JungleMonster
{
    [SerializeField] float movingRange;
	[SerializeField] float attackRange;
	[SerializeField] Skill_Raptor skillB;

	/// <summary>
	/// The option and target parameters are ignored; the attack always aims at the current first
	/// target.
	/// </summary>
	public override bool SkillA(Skill.Option option, IHitableObject target = null)
	{
		return ActiveSkill(skillA, this.target);
	}

	bool SkillB()
	{
		return ActiveSkill(skillB, target);
	}

	bool InAttackRange(float sqrDistance)
    {
		return sqrDistance < attackRange * attackRange;
    }

	bool InMovingRange(float sqrDistance)
    {
		if (InAttackRange(sqrDistance)) {
			return false;
        }
		return sqrDistance < movingRange * movingRange;
    }

	bool InFlyingRange(float sqrDistance)
    {
        return movingRange * movingRange < sqrDistance;
    }

    void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, attackRange);
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, movingRange);
	}

    protected override void AI()
    {
		var vec = (Vector2)(target.transform.position - transform.position);
		// With y fixed at 2 the squared value is at least 4, so attackRange has to exceed 2 for
		// attacks to be chosen; a horizontal gap of 3 gives 13.
		vec.y = 2;
		var sqrMagnitude = vec.sqrMagnitude;

		if (InAttackRange(sqrMagnitude)) {
			if (!SkillA()) {
				MoveTo(target);
			}
		}
		else if (InFlyingRange(sqrMagnitude)) {
			if (!SkillB()) {
				MoveTo(target);
			}
		}
		else {
			MoveTo(target);
		}

	}
}
