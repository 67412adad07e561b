/*
 * A jungle monster that chooses actions by distance bands. It tries C, then B, fires D when the
 * target is beyond farArea, walks toward the target when outside the band between nearArea and
 * farArea, and otherwise uses basic attack A, standing still if it fires. Every skill attempt
 * first stops the walk animation.
 */
using UnityEngine;


public class Grump : JungleMonster
{
	[SerializeField] float nearArea;
	[SerializeField] float farArea;
	[SerializeField] Animator ani;
	[SerializeField] Skill_Grump_B skillB;
	[SerializeField] Skill_Grump_C skillC;
	[SerializeField] Skill_Shoot skillD;

	/// <summary>
	/// Stopping the animator first means a failed attempt leaves the walk animation off until AI
	/// calls Move again.
	/// </summary>
	public override bool ActiveSkill(Skill skill, Skill.Option option, IHitableObject target = null)
	{
		animator.Stop();
		return base.ActiveSkill(skill, option, target);
	}

	protected override void AI()
	{
		var vec = (Vector2)(target.transform.position - transform.position);
		// The vertical gap is replaced by a constant 2, so the result depends on the horizontal
		// gap alone: a gap of 3 gives 3*3 + 2*2 = 13, and it is never below 4.
		vec.y = 2;
		float sqrDistance = vec.sqrMagnitude;

		if (ActiveSkill(skillC)) {
			return;
		}

		if (ActiveSkill(skillB))
		{
			return;
		}

		if (farArea * farArea < sqrDistance) {
			if (ActiveSkill(skillD)) {
				return;
			}
		}

		// Too close or too far means repositioning; inside the band the monster holds and attacks.
		if (sqrDistance < nearArea * nearArea || farArea * farArea < sqrDistance)
		{
			animator.Move();
			MoveTo(target);
		}
		else {
			if (ActiveSkill(this.skillA, target))
			{
				animator.Stop();
			}
			else {
				animator.Move();
			}
		}

	}

    private void OnDrawGizmosSelected()
    {
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, nearArea);
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, farArea);
	}
}
