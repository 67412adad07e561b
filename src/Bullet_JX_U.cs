/*
 * A bullet that trails randomly rotated dust effects while active and carries a Bullet_Explosion
 * bomb that it sets off itself. A hit on a surviving target or the ground goes through Disable,
 * which blasts and plays the bomb sound three times, while a killing hit blasts at once with one
 * sound.
 */
using System;
using UnityEngine;
using UniRx;
using Sirenix.OdinInspector;

[Serializable]
public class Bullet_JX_U : Bullet
{
	[SerializeField, ValueDropdown("GetEffectNames")] string dustEffectName;
	[SerializeField] Bullet_Explosion bomb;
	float atDust;
	[SerializeField] float dustInterval = 0.1f;


    private void Awake()
    {
		// dustInterval is read only here, so the period is fixed once Awake runs; AddTo ties the
		// subscription's lifetime to this component.
		Observable.Interval(TimeSpan.FromSeconds(dustInterval))
			.Where(_ => gameObject.activeInHierarchy)
			.Subscribe(_ =>
			{
				var dust = EffectAnimator.Play(dustEffectName, transform.position);
				dust.transform.rotation = UnityEngine.Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360));
			}).AddTo(this);

        OnHit += delegate (IHitableObject target)
        {
            // A surviving target (or the ground) disables the bullet, and disabling explodes. A
            // killed target explodes without disabling.
            if (target == null || !target.IsDead())
            {
                Disable();
                return;
            }

            bomb.Active();
            AudioManager.PlaySound("bomb");
        };
    }

	/// <summary>
	/// Every disable sets off the bomb, whatever the reason for disabling.
	/// </summary>
	public override void Disable()
	{
		base.Disable();
		bomb.Active();
		BombSound();
		// The sounds at 0, 0.05 and 0.1 seconds layer into one louder bang.
		Invoke("BombSound", 0.05f);
		Invoke("BombSound", 0.1f);
	}

	void BombSound()
    {
		AudioManager.PlaySound("bomb");
    }
}
