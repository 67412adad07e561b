/*
 * An area blast that sits under a bullet and hits everything within range around it. Start
 * subscribes Active to the parent bullet's OnHit, except for Bullet_JX_U, which triggers the blast
 * itself. Each blast either disables other owners' projectiles or damages bodies that pass the tag
 * filter, scaling the parent bullet's attack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Animations;
using Sirenix.OdinInspector;

public class Bullet_Explosion : MonoBehaviour
{
	[SerializeField, EnumToggleButtons] TargetTags targetTags;

	[SerializeField] float range;
	[SerializeField] float damage = 1;

	[SerializeField] bool removeBullet;
	[SerializeField] bool useHitEffect;
	[SerializeField, ValueDropdown("effectNames")] string hitEffectName;

	Bullet bullet;

	List<string> effectNames => EffectTable.GetEffectNames();
	void Start() {
        // The parent Bullet supplies both the owner used to spare friendly projectiles and the
        // attack that is scaled for damage.
        bullet = GetComponentInParent<Bullet>();
		// Bullet_JX_U sets its bomb off itself, on a hit or when it is disabled.
		if (!(bullet is Bullet_JX_U))
			bullet.OnHit += Active;
	}

	public void Active()
	{
		// A zero direction makes the cast act as an overlap test for a circle of radius range
		// around this object.
		var targets = Physics2D.CircleCastAll(transform.position, range, Vector2.zero, 1, Attack.HitableLayerMask + Attack.AttackLayerMask);
		for (int i = 0; i < targets.Length; i++)
		{
			var hitObject = targets[i].collider.gameObject;
			// With removeBullet set, every collider tagged Projectile is skipped after the owner
			// check, whether or not it was disabled, so projectiles are never damaged.
			if (removeBullet && hitObject.tag == "Projectile")
            {
                var otherBullet = hitObject.GetComponent<Bullet>();
                if (otherBullet.owner != bullet.owner)
                {
                    otherBullet.Disable();
                }
                continue;
            }
			else
            {
				if (!HitableBody.CanHit(hitObject.tag, targetTags)) {
					continue;
				}
				var hitable = hitObject.GetComponent<HitableBody>().owner;
				if (useHitEffect) {
					EffectAnimator.Play(hitEffectName, hitable.GetPosition());
				}
				var atk = bullet.attack;
				atk.OnHit = null;
				// The multiplier truncates toward zero: an attack of 10 with damage 1.5 deals 15,
				// and with damage 0.35 deals 3.
				atk.damage = (int)(atk.damage*damage);
				hitable.Hited(atk);
            }
		}
	}

	/// <summary>
	/// Matches the OnHit signature so it can be subscribed; the hit object is ignored.
	/// </summary>
	void Active(IHitableObject obj)
	{
        Active();
	}

	/// <summary>
	/// Editor-only view of the blast radius.
	/// </summary>
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(transform.position, range);
	}
}
