using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A skill charges a gauge (time and hits) and, once full, runs: OnActive, pre-delay, the action,
/// delay, OnAfterDelay, after-delay, OnEnd.
/// </summary>
public abstract class Skill : MonoBehaviour
{
    /// <summary>
    /// Caller callbacks for one activation.
    /// </summary>
    public class Option
    {
        public Action<IHitableObject> OnHit;
        public Action OnActive;
        public Action OnEnd;
        public Action OnAfterDelay;
    }

    [Serializable]
    public class SkillStatus
    {
        /// <summary>
        /// Seconds for an empty gauge to fill; 0 keeps it always full.
        /// </summary>
        public float cooltime = 1f;
        /// <summary>
        /// Seconds of cooltime one basic-attack hit is worth (Charge()).
        /// </summary>
        public float chargePerHit = 1f;
        /// <summary>
        /// Wait between OnActive and the action.
        /// </summary>
        public float preDelay;
        /// <summary>
        /// Length of the action, up to OnAfterDelay.
        /// </summary>
        public float delay;
        /// <summary>
        /// Wait between OnAfterDelay and OnEnd.
        /// </summary>
        public float afterDelay;
    }

    /// <summary>
    /// Raised when the gauge becomes full.
    /// </summary>
    public event Action OnCharge;
    public event Action OnActive;
    public event Action OnPreDelay;
    public event Action OnAfterDelay;

    [Header("Skill")]
    [SerializeField]
    protected SkillStatus status = new SkillStatus();
    [SerializeField]
    protected TargetTags targetTags;
    /// <summary>
    /// Multiplier of the owner's damage: 1.5 with owner damage 10 hits for 15.
    /// </summary>
    [SerializeField]
    private float damage = 1f;
    [SerializeField]
    private AudioClip loopSound;
    [SerializeField]
    private float loopInterval = 1f;

    protected Character owner;

    /// <summary>
    /// 0..1; starts full.
    /// </summary>
    public Float guage { get; private set; }

    /// <summary>
    /// Set by skills whose work outlasts the phases; a running skill does not charge or activate.
    /// </summary>
    public bool isActiving { get; protected set; }

    /// <summary>
    /// No delay phases: the owner is not held while it runs.
    /// </summary>
    public virtual bool isNoDelay {
        get { return status.preDelay <= 0 && status.delay <= 0 && status.afterDelay <= 0; }
    }

    private float cooltimeDecrease;
    private Coroutine looping;

    protected virtual void Awake()
    {
        // Each instance gets its own gauge, never one shared with a prefab.
        guage = new Float();
        guage.value = 1f;
    }

    public void SetDamage(float damage)
    {
        this.damage = damage;
    }

    /// <summary>
    /// Fraction taken off the cooltime: 0.3 turns 10 s into 7 s. Capped at 0.9.
    /// </summary>
    public void SetCooltimeDecrease(float decrease)
    {
        cooltimeDecrease = Mathf.Min(decrease, 0.9f);
    }

    private float GetCooltime()
    {
        return status.cooltime * (1 - cooltimeDecrease);
    }

    /// <summary>
    /// One basic-attack hit.
    /// </summary>
    public void Charge()
    {
        Charge(status.chargePerHit);
    }

    public void Charge(float deltaTime)
    {
        if (guage == null || isActiving || 1f <= guage.value) {
            return;
        }
        var cooltime = GetCooltime();
        if (cooltime <= 0) {
            guage.value = 1f;
        } else {
            guage.value = Mathf.Min(1f, guage.value + deltaTime / cooltime);
        }
        if (1f <= guage.value && OnCharge != null) {
            OnCharge();
        }
    }

    public void ClearCharge()
    {
        if (guage == null) {
            return;
        }
        guage.value = 0f;
    }

    public bool CanActive()
    {
        return guage != null && 1f <= guage.value && !isActiving;
    }

    /// <summary>
    /// Every skill takes any skin; subclasses with skinned parts apply it after the base accepts.
    /// </summary>
    public virtual bool SetSkin(string skinName)
    {
        return true;
    }

    /// <summary>
    /// Refused until the gauge is full. With a target the targeted action runs, else the one by
    /// tags.
    /// </summary>
    public virtual bool Active(Character owner, Option option, IHitableObject target = null)
    {
        if (!CanActive()) {
            return false;
        }
        if (option == null) {
            option = new Option();
        }
        this.owner = owner;
        var attack = new Attack(GetAttackDamage(owner), owner, option.OnHit, owner.NotifyKill);
        // A skill without a cooltime stays ready (e.g. the inner skill of Skill_Repeat).
        if (0 < GetCooltime()) {
            ClearCharge();
        }

        if (OnActive != null) OnActive();
        if (option.OnActive != null) option.OnActive();
        if (OnPreDelay != null) OnPreDelay();

        // Without a pre-delay the action starts in this call.
        var dispatched = false;
        if (status.preDelay <= 0) {
            Dispatch(attack, target);
            dispatched = true;
        }
        StartCoroutine(Activing(attack, option, target, dispatched));
        return true;
    }

    private int GetAttackDamage(Character owner)
    {
        // Truncated like the other stat products, but a hit never does less than 1.
        return Mathf.Max(1, (int)(owner.damage * damage));
    }

    private void Dispatch(Attack attack, IHitableObject target)
    {
        if (target == null) {
            Active(attack, targetTags);
        } else {
            Active(attack, target);
        }
    }

    private IEnumerator Activing(Attack attack, Option option, IHitableObject target, bool dispatched)
    {
        if (!dispatched) {
            yield return new WaitForSeconds(status.preDelay);
            Dispatch(attack, target);
        }

        if (0 < status.delay) {
            yield return new WaitForSeconds(status.delay);
        }

        if (OnAfterDelay != null) OnAfterDelay();
        if (option.OnAfterDelay != null) option.OnAfterDelay();

        if (0 < status.afterDelay) {
            yield return new WaitForSeconds(status.afterDelay);
        }

        if (option.OnEnd != null) option.OnEnd();
    }

    protected abstract void Active(Attack attack, TargetTags targetTags);

    protected abstract void Active(Attack attack, IHitableObject target);

    /// <summary>
    /// Replays loopSound every loopInterval seconds until StopLoopSound.
    /// </summary>
    protected void PlayLoopSound()
    {
        if (loopSound == null) {
            return;
        }
        StopLoopSound();
        looping = StartCoroutine(Looping());
    }

    protected void StopLoopSound()
    {
        if (looping == null) {
            return;
        }
        StopCoroutine(looping);
        looping = null;
    }

    private IEnumerator Looping()
    {
        while (true) {
            AudioManager.PlaySound(loopSound);
            yield return new WaitForSeconds(Mathf.Max(0.1f, loopInterval));
        }
    }
}
