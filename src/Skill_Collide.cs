using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hitting trigger switched on by a skill (a dash body, a poison pool): while active, targets
/// touching it are hit with the owner's damage, again every hitInterval seconds if set.
/// </summary>
public class Skill_Collide : MonoBehaviour
{
    [SerializeField] private TargetTags targetTags = TargetTags.Champion;
    /// <summary>
    /// Multiplier of the owner's damage.
    /// </summary>
    [SerializeField] private float damage = 1f;
    /// <summary>
    /// 0 hits each target once per activation.
    /// </summary>
    [SerializeField] private float hitInterval;

    private Character owner;
    private readonly Dictionary<IHitableObject, float> lastHits = new Dictionary<IHitableObject, float>();

    private void Awake()
    {
        owner = GetComponentInParent<Character>();
    }

    private void OnEnable()
    {
        lastHits.Clear();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        TryHit(collision);
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        TryHit(collision);
    }

    private void TryHit(Collider2D collision)
    {
        if (owner == null || owner.isDead) {
            return;
        }
        if (!HitableBody.CanHit(collision.tag, targetTags)) {
            return;
        }
        var body = collision.GetComponent<HitableBody>();
        if (body == null || body.owner == null) {
            return;
        }
        var target = body.owner;
        float lastHit;
        if (lastHits.TryGetValue(target, out lastHit)) {
            if (hitInterval <= 0 || Time.time < lastHit + hitInterval) {
                return;
            }
        }
        lastHits[target] = Time.time;

        var attack = new Attack(Mathf.Max(1, (int)(owner.damage * damage)), owner, null, owner.NotifyKill);
        target.Hited(attack);
    }
}
