/*
 * Base class for jungle bosses. Start takes tier stats and collects child skills; StartBattle adds
 * every champion as a target and starts two coroutines, one charging all skills each fixed step
 * and one that, after a one second delay, faces the first target and calls the subclass AI about
 * every 0.3 seconds while not attacking. Any attacker is also added as a target. On death it plays
 * a burst, fades its sprites over deadingTime, deactivates, and raises OnKilled with a random buff
 * for its tier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;
using Random = UnityEngine.Random;

public abstract class JungleMonster : Character
{
    protected List<Character> targets;
	[SerializeField, TableList] List<Status> statuses;

	public event Action<Buff> OnKilled;
    Skill[] skills;
    protected Tier tier;
	[SerializeField, Header("Jungle Monster")] float deadingTime = .5f;
	[SerializeField] AudioClip growlSound;

	/// <summary>
	/// Indexing throws when targets is empty, so AI code relies on StartBattle or a hit having
	/// added one first.
	/// </summary>
	protected Character target => targets[0];

    protected override void Awake()
    {
        base.Awake();
        targets = new List<Character>();
        animator = GetComponentInChildren<CharacterAnimator>();
    }

    protected override void Start()
    {
		base.Start();

		skills = GetComponentsInChildren<Skill>();

        tier = StageManager.currentTier;
        // Tier is offset by one: a tier value of 1 reads statuses[0], so the list needs one entry
        // per tier.
        var status = statuses[(int)tier - 1];
        InitStatus(status);
    }

	public string GetName()
	{
		return Translator.GetText(id);
	}
	
	public void Growl()
	{
		AudioManager.PlaySound(growlSound);
	}

	public virtual void StartBattle()
	{
		var champions = FindObjectsOfType<Champion>();
		foreach (var champion in champions)
		{
			targets.Add(champion);
		}

		StartCoroutine(Charging());
		StartCoroutine(Firing());
	}

    IEnumerator Firing()
    {
		yield return new WaitForSeconds(1f);
		while (true)
		{
			// While a skill is running the loop only waits frame by frame, so AI is not re-entered
			// mid-attack.
			if (isAttacking)
			{
				yield return new WaitForEndOfFrame();
				continue;
			}

			yield return new WaitForSeconds(.3f);
			// Only the horizontal sign of the gap sets facing; a gap of exactly zero faces right.
			var dir = (Vector2)(target.transform.position - transform.position);
			if (dir.x < 0) {
				FacingLeft();
			} else {
				FacingRight();
			}
			AI();

			yield return new WaitForEndOfFrame();
		}
    }

    protected abstract void AI();

    IEnumerator Charging()
    {
		while (true)
		{
            for (int i=0; i<skills.Length; i++) {
				skills[i].Charge(Time.deltaTime);
            }
            yield return new WaitForFixedUpdate();
		}
    }

    public override bool Hited(Attack attack)
	{
		// Adding the attacker before base.Hited gives an idle monster a target even when the hit
		// itself is rejected.
		if (targets.Count == 0) {
			targets.Add(attack.owner);
		}

		if (!base.Hited(attack)) {
			return false;
		}

		// Keeps each attacker at most once; the first-added target stays at index 0.
		if (!targets.Contains(attack.owner))
		{
			targets.Add(attack.owner);
		}
		return true;
	}

    public override bool Dead()
    {
        if (!base.Dead())
			return false;

        EffectAnimator.Play("pang", GetPosition(), Vector3.one*15f);

        var rendrers = GetComponentsInChildren<SpriteRenderer>();
		foreach (var renderer in rendrers) {
            renderer.DOFade(0, deadingTime);
		}

        Action disActive = () =>
        {
            this.gameObject.SetActive(false);
        };
        // The object is deactivated only after the fade has had deadingTime to finish.
        StartCoroutine(disActive.After(deadingTime));

		if (OnKilled != null) {
			OnKilled(JungleMonsterTable.GetRandomBuff(tier));
		}
        return true;
    }
}
