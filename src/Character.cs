using System;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Base of every fighter: champions and monsters. Holds hp and stats, moves through a Rigidbody2D,
/// runs skills and takes hits.
/// </summary>
public abstract class Character : SerializedMonoBehaviour, IHitableObject
{
    public event Action OnDead;
    public event Action OnDamaged;
    public event Action OnHealed;
    /// <summary>
    /// Raised when an attack of this character kills something.
    /// </summary>
    public event Action<IHitableObject> OnKill;

    [Header("Character")]
    [SerializeField]
    private string m_id;
    [SerializeField]
    private Status m_status = new Status();
    [SerializeField]
    private Skill m_skillA;

    [Header("Moving")]
    [SerializeField]
    private float jumpPower = 10f;
    /// <summary>
    /// Horizontal control is taken away this long after a knockback, so the push is not cancelled
    /// by walking.
    /// </summary>
    [SerializeField]
    private float knockBackDuring = 0.3f;
    [SerializeField]
    private float groundCheckRadius = 0.2f;
    [SerializeField]
    private float groundCheckDistance = 0.1f;
    [SerializeField]
    private float damageTextHeight = 1f;

    public string id {
        get { return m_id; }
    }

    protected Status status {
        get { return m_status; }
    }

    public Skill skillA {
        get { return m_skillA; }
    }

    public CharacterAnimator animator { get; protected set; }

    public int hp { get; protected set; }
    public int maxHp { get; protected set; }

    /// <summary>
    /// Damage before the skill multiplier; skills read it to build their attacks.
    /// </summary>
    public float damage { get; protected set; }

    protected Color damagedTextColor = Color.white;

    /// <summary>
    /// True while a skill with a delay runs; walking is refused meanwhile.
    /// </summary>
    protected bool isAttacking;
    public bool isDead { get; private set; }

    public bool isGrounded { get; private set; }

    public bool isInvinsible {
        get { return invinsibleKeys.Count > 0; }
    }

    private Rigidbody2D body;
    private float speed;
    // -1 left, 0 stopped, 1 right.
    private int direction;
    private float knockBackEnd;
    private int attackSerial;
    private int groundLayerMask = -1;
    private readonly HashSet<object> invinsibleKeys = new HashSet<object>();

    protected virtual void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<CharacterAnimator>();
        // Not the virtual InitStatus: subclasses finish their own Awake after this.
        ApplyStatus(m_status);
    }

    protected virtual void Start()
    {
        UpdateGround(true);
    }

    protected virtual void Update()
    {
        UpdateGround(false);

        if (body == null || isDead || direction == 0) {
            return;
        }
        // A knockback keeps its push until it wears off.
        if (Time.time < knockBackEnd) {
            return;
        }
        var velocity = body.velocity;
        velocity.x = direction * speed;
        body.velocity = velocity;
    }

    /// <summary>
    /// Sets maxHp, hp and damage from the status; the speed goes through SetSpeed.
    /// </summary>
    protected virtual void InitStatus(Status status)
    {
        if (status == null) {
            return;
        }
        m_status = status;
        ApplyStatus(status);
    }

    private void ApplyStatus(Status status)
    {
        if (status == null) {
            return;
        }
        maxHp = status.maxHp;
        hp = maxHp;
        damage = status.damage;
        SetSpeed(status.speed);
    }

    protected void SetSpeed(float speed)
    {
        this.speed = speed;
    }

    #region Moving

    public virtual void MoveLeft()
    {
        if (!CanMove()) {
            return;
        }
        FacingLeft();
        Move(-1);
    }

    public virtual void MoveRight()
    {
        if (!CanMove()) {
            return;
        }
        FacingRight();
        Move(1);
    }

    /// <summary>
    /// Walks toward the target horizontally; stops when right under or over it.
    /// </summary>
    protected void MoveTo(Character target)
    {
        if (target == null) {
            return;
        }
        var dx = target.GetPosition().x - transform.position.x;
        if (Mathf.Abs(dx) < 0.05f) {
            Stop();
            return;
        }
        if (dx < 0) {
            MoveLeft();
        } else {
            MoveRight();
        }
    }

    /// <summary>
    /// Called every frame by the game pad while no arrow is held, so it stays cheap.
    /// </summary>
    public void Stop()
    {
        direction = 0;
        if (body != null && Time.time >= knockBackEnd) {
            var velocity = body.velocity;
            velocity.x = 0;
            body.velocity = velocity;
        }
        if (animator != null) {
            animator.Stop();
        }
    }

    private bool CanMove()
    {
        return !isDead && !isAttacking;
    }

    private void Move(int direction)
    {
        this.direction = direction;
        if (body != null && Time.time >= knockBackEnd) {
            var velocity = body.velocity;
            velocity.x = direction * speed;
            body.velocity = velocity;
        }
        if (animator != null) {
            animator.Move();
        }
    }

    /// <summary>
    /// Facing left is a 180 degree turn about y (rotation.y 1, eulerAngles.y 180).
    /// </summary>
    protected virtual void FacingLeft()
    {
        transform.rotation = Quaternion.Euler(0, 180, 0);
    }

    protected virtual void FacingRight()
    {
        transform.rotation = Quaternion.Euler(0, 0, 0);
    }

    /// <summary>
    /// Jumps only from the ground.
    /// </summary>
    public virtual void Jump()
    {
        if (isDead || body == null) {
            return;
        }
        UpdateGround(false);
        if (!isGrounded) {
            return;
        }
        var velocity = body.velocity;
        velocity.y = jumpPower;
        body.velocity = velocity;
        isGrounded = false;
        if (animator != null) {
            animator.Jump();
        }
    }

    public void KnockBack(Vector2 force)
    {
        if (isDead || body == null) {
            return;
        }
        body.velocity = Vector2.zero;
        body.AddForce(force);
        knockBackEnd = Time.time + knockBackDuring;
    }

    /// <summary>
    /// A short circle cast down from the feet against the Ground layer. Rising bodies count as in
    /// the air, so the frame after a jump does not land again.
    /// </summary>
    private void UpdateGround(bool force)
    {
        if (groundLayerMask == -1) {
            groundLayerMask = 1 << LayerMask.NameToLayer("Ground");
        }
        var origin = (Vector2)transform.position + Vector2.up * (groundCheckRadius + 0.05f);
        var hit = Physics2D.CircleCast(origin, groundCheckRadius, Vector2.down, groundCheckDistance + 0.05f, groundLayerMask);
        var rising = body != null && 0.01f < body.velocity.y;
        var grounded = hit.collider != null && !rising;

        if (!force && grounded == isGrounded) {
            return;
        }
        isGrounded = grounded;
        if (animator == null) {
            return;
        }
        if (grounded) {
            animator.Ground();
        } else {
            animator.Jump();
        }
    }

    #endregion

    #region Skill

    public bool SkillA()
    {
        return SkillA(new Skill.Option());
    }

    public virtual bool SkillA(Skill.Option option, IHitableObject target = null)
    {
        return ActiveSkill(skillA, option, target);
    }

    public bool ActiveSkill(Skill skill, IHitableObject target = null)
    {
        return ActiveSkill(skill, new Skill.Option(), target);
    }

    /// <summary>
    /// A skill with a delay stops the character and holds isAttacking until its OnEnd; a newer
    /// skill takes the hold over.
    /// </summary>
    public virtual bool ActiveSkill(Skill skill, Skill.Option option, IHitableObject target = null)
    {
        if (skill == null || isDead) {
            return false;
        }
        if (option == null) {
            option = new Skill.Option();
        }

        var holds = !skill.isNoDelay;
        var wasAttacking = isAttacking;
        var serial = attackSerial + 1;
        if (holds) {
            attackSerial = serial;
            isAttacking = true;
            option.OnEnd += () => {
                if (attackSerial == serial) {
                    isAttacking = false;
                }
            };
        }

        if (!skill.Active(this, option, target)) {
            if (holds) {
                attackSerial = serial - 1;
                isAttacking = wasAttacking;
            }
            return false;
        }

        if (holds && isAttacking) {
            direction = 0;
            if (body != null && Time.time >= knockBackEnd) {
                var velocity = body.velocity;
                velocity.x = 0;
                body.velocity = velocity;
            }
        }
        return true;
    }

    /// <summary>
    /// Kill callback of this character's attacks; forwards to OnKill.
    /// </summary>
    public void NotifyKill(IHitableObject target)
    {
        if (OnKill != null) OnKill(target);
    }

    #endregion

    #region Hp

    /// <summary>
    /// Refused (false) while dead or invincible. A hit that empties hp kills and reports the kill
    /// to the attack.
    /// </summary>
    public virtual bool Hited(Attack attack)
    {
        if (isDead || isInvinsible) {
            return false;
        }

        hp = Mathf.Max(0, hp - attack.damage);

        if (DamageText.instance != null) {
            DamageText.Float(attack.damage, GetPosition() + Vector3.up * damageTextHeight, damagedTextColor);
        }
        if (animator != null) {
            animator.Hited();
        }
        if (OnDamaged != null) OnDamaged();

        if (attack.OnHit != null) {
            attack.OnHit(this);
        }

        if (hp <= 0 && Dead()) {
            if (attack.OnKill != null) {
                attack.OnKill(this);
            }
        }
        return true;
    }

    /// <summary>
    /// hp never goes above maxHp.
    /// </summary>
    public virtual void Heal(int hp)
    {
        if (isDead) {
            return;
        }
        this.hp = Mathf.Clamp(this.hp + hp, 0, maxHp);
        if (OnHealed != null) OnHealed();
    }

    /// <summary>
    /// False when already dead, so overrides run their death work once.
    /// </summary>
    public virtual bool Dead()
    {
        if (isDead) {
            return false;
        }
        isDead = true;
        hp = 0;
        direction = 0;
        if (animator != null) {
            animator.Dead();
        }
        if (OnDead != null) OnDead();
        return true;
    }

    public virtual void Resurrection()
    {
        isDead = false;
        isAttacking = false;
        direction = 0;
        knockBackEnd = 0;
        hp = maxHp;
        if (OnHealed != null) OnHealed();
    }

    #endregion

    #region Invinsible

    /// <summary>
    /// Keyed by sender: invincible while any sender still holds it.
    /// </summary>
    public void Invinsible(bool flag, object sender)
    {
        var before = isInvinsible;
        if (flag) {
            invinsibleKeys.Add(sender);
        } else {
            invinsibleKeys.Remove(sender);
        }
        if (before != isInvinsible && animator != null) {
            animator.Invinsible(isInvinsible);
        }
    }

    /// <summary>
    /// Invincible for duration seconds, on a key of its own.
    /// </summary>
    public void Invinsible(float duration)
    {
        var key = new object();
        Invinsible(true, key);
        StartCoroutine(UnInvinsible(key, duration));
    }

    private IEnumerator UnInvinsible(object key, float duration)
    {
        yield return new WaitForSeconds(duration);
        Invinsible(false, key);
    }

    #endregion

    #region IHitableObject

    public string GetId()
    {
        return id;
    }

    public bool IsDead()
    {
        return isDead;
    }

    public Transform GetTransform()
    {
        return transform;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public int GetLayer()
    {
        return gameObject.layer;
    }

    #endregion
}
