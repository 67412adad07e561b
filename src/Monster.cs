/*
 * Base class for pooled field monsters. Generate takes the prefab from the monster table,
 * registers it with the pool, pulls an instance and, outside level drawing, applies the current
 * tier's stats. Every enable starts two coroutines: one charges all child skills each frame, the
 * other ticks every 0.1 to 0.15 seconds to acquire, drop, face and either attack or chase the
 * champion. A hit retargets to the attacker; death plays an effect and deactivates the object, and
 * when the pool hands it out again it is resurrected facing left.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Monster : Character
{
    [SerializeField, FoldoutGroup("Tier - Status"), TableList] List<Status> statuses;
    [SerializeField] protected float sightRange;
	[SerializeField] float attackRange;
	[ShowInInspector] protected Character target;
	protected Rigidbody2D rb;
	Skill[] skills;
	[SerializeField, Header("Monster")] float deadingTime = .5f;
	
	public static Monster Generate(string monsterName)
    {
		var prefab = MonsterTable.GetPrefab(monsterName);
		GameObjectPoolingSystem.TryAddPrefab(prefab);
		var monster = GameObjectPoolingSystem.GetPooledObject<Monster>(prefab);
		if (!LevelDrawer.isPlaying) {
			// Same offset as jungle monsters: a tier value of 1 reads statuses[0].
			var status = monster.statuses[(int)StageManager.currentTier-1];
			monster.InitStatus(status);
		}
		return monster;
    }

	/// <summary>
	/// A point 0.6 units above the pivot, used to place the death effect.
	/// </summary>
	private Vector3 center => transform.position + Vector3.up * 0.6f;

	protected override void Awake()
	{
        base.Awake();
		rb = GetComponent<Rigidbody2D>();
		animator = GetComponentInChildren<MonsterAnimator>();
		// Reuse from the pool goes through Resurrection, which reactivates the object and resets
		// facing.
		GetComponent<PoolableComponent>().OnPooled += Resurrection;
	}

    protected override void Start()
    {
		base.Start();

		skills = GetComponentsInChildren<Skill>();
	}

    public override void Resurrection()
    {
		base.Resurrection();
		gameObject.SetActive(true);
		FacingLeft();
    }

    protected virtual void OnEnable()
	{
		// OnEnable runs before Start, so the skills are collected here if Start has not yet done
		// it.
		if (skills == null) {
			skills = GetComponentsInChildren<Skill>();
		}
		StartCoroutine(Updating());
		StartCoroutine(Charging());
    }

	protected virtual IEnumerator Updating()
	{
		// The jitter is drawn once per enable, for example 0.13 seconds, so monsters enabled
		// together do not all tick on the same frame.
		var wait = new WaitForSeconds(0.1f + Random.Range(0f, 0.05f));
		while (true) {
			yield return wait;
            if (Champion.instance == null) {
				continue;
            }
			
			var dir = (Vector2)(Champion.instance.transform.position - transform.position);

			// A target is first picked up on the horizontal gap alone, but later dropped on the
			// full distance.
			if (target == null) {
				if (Mathf.Abs(dir.x) < sightRange) {
					target = Champion.instance;
				}
				else {
					continue;
				}
            }

            // The drop distance is sqrt(3) times sightRange: with sightRange 5, the target is lost
            // beyond about 8.66 units.
            if (dir.sqrMagnitude > sightRange * sightRange * 3) {
				target = null;
				Stop();
				continue;
			}
            if (dir.x < 0) {
                FacingLeft();
            }
			if (0 < dir.x) {
				FacingRight();
            }

			// A successful attack replaces movement for this tick; out of range or on a failed
			// attack the monster moves.
			if (InRange(target) && SkillA()) {
                continue;
            }
			MoveTo(target);
		}
	}

	IEnumerator Charging()
    {
		while (true)
		{
			for (int i = 0; i < skills.Length; i++)
			{
				skills[i].Charge(Time.deltaTime);
			}
			yield return new WaitForEndOfFrame();
		}
	}

	protected bool InRange(Character target)
	{
        // Only x and y are compared, against the square of attackRange.
        return ((Vector2)(target.GetPosition() - transform.position)).sqrMagnitude < attackRange * attackRange;
	}

    public override bool Dead()
    {
		if (!base.Dead()) {
			return false;
		}
		EffectAnimator.Play("pang", center);
		gameObject.SetActive(false);
		return true;
    }

    /// <summary>
    /// A hit switches the target to the attacker even if it was outside sight.
    /// </summary>
    public override bool Hited(Attack attack)
    {
		if (!base.Hited(attack)) {
			return false;
		}
		target = attack.owner;
		return true;
    }

    void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, attackRange);
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, sightRange);
	}
}
