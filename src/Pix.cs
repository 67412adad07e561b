/*
 * A monster that chases in Update instead of the base coroutine, acquiring and dropping the
 * champion as the base class does, with a shorter drop distance. It faces the champion by turning
 * around the Y axis and sets its velocity straight at it. When in range it fires SkillA, and a
 * successful SkillA deactivates it.
 */
using UnityEngine;

public class Pix : Monster
{
    public override bool SkillA(Skill.Option option, IHitableObject target = null)
    {
        if (!base.SkillA(option, target)) {
            return false;
        }
        this.gameObject.SetActive(false);
        return true;
    }

    /// <summary>
    /// Pix chases in its own Update, so Monster's chase loop does not run.
    /// </summary>
    protected override System.Collections.IEnumerator Updating()
    {
        yield break;
    }

    /// <summary>
    /// Runs every frame, so retargeting and velocity follow the champion with no tick delay.
    /// </summary>
    protected override void Update()
	{
		base.Update();

		if (Champion.instance == null) {
			return;
		}

		var dir = (Vector2)(Champion.instance.GetPosition() - transform.position);

		if (target == null) {
			if (Mathf.Abs(dir.x) < sightRange) {
				target = Champion.instance;
			}
			else {
				return;
			}
		}

		// The drop distance is sqrt(2) times sightRange: with sightRange 5, about 7.07 units.
		if (dir.sqrMagnitude > sightRange * sightRange * 2) {
			target = null;
			Stop();
			return;
		}

		transform.rotation = Quaternion.Euler(0, dir.x < 0 ? 180 : 0, 0);
		// Velocity points along the full 2D gap at magnitude status.speed, vertical part included.
		rb.velocity = dir.normalized * status.speed;

		if (InRange(target)) {
            SkillA();
        }
	}
}
