/*
 * A monster that blows itself up. SkillA starts the skill and, if it fires, turns the sprite red
 * over redingTime; when the skill ends it plays an explosion and a random bomb sound and dies.
 * Resurrection and OnEnable reset the sprite to white, and Resurrection also stops a red tween
 * still running.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Sapling : Monster
{
    [SerializeField] SpriteRenderer sr;
    [SerializeField] AudioClip[] bombSounds;

    Tweener reding;
    [SerializeField] float redingTime = 1;

	public override void Resurrection()
	{
		base.Resurrection();
		
		// A tween still running from the last life would otherwise keep reddening the recycled
		// sprite.
		if (reding != null && reding.IsActive()) {
			reding.Kill();
		}
		sr.color = Color.white;
	}

    protected override void OnEnable()
    {
		base.OnEnable();
		sr.color = Color.white;
    }

    public override bool SkillA(Skill.Option option, IHitableObject target = null)
    {
        // A fresh option is built, so the incoming option and target are not passed to the skill.
        if (skillA.Active(this, new Skill.Option
        {
            OnEnd = () =>
            {
                EffectAnimator.Play("explosion", transform.position, Vector3.one*3);
				AudioManager.PlaySound(bombSounds.Random());
                Dead();
            }
        }))
        {
            // The sprite reddens only once the skill has started.
            sr.color = Color.white;
            // Starting from white means each attempt fades over the full redingTime.
            reding = sr.DOColor(Color.red, redingTime);
            return true;
        }
        return false;
    }
}
