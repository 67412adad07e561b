/*
 * Drives the player's character on top of Character. Generate clones a prefab from ChampionTable,
 * applies the skin and upgrade values, and stores the clone in the static instance. Hp, damage,
 * cooltime and speed are rebuilt from the base Status times upgrade, buff and combo factors
 * whenever a buff Float or the combo updates. Lock freezes the rigidbody and blocks movement,
 * facing, jumps and every skill; Dead locks and Resurrection unlocks. Holding attack fires skill A
 * and, if skill B is ready, runs a charge timer in FixedUpdate that fires skill B on release.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using System;

/// <summary>
/// Skin animator type for champions; Resurrection casts the active skin to this type, so each entry
/// in skins must be one for the revive animation to run.
/// </summary>
[Serializable]
public class ChampionAnimator : CharacterAnimator {
    public virtual void Resurrection() {
        Try("Resurrection");
    }

    public override void Attack() {
    }
}

public abstract class Champion : Character {

    /// <summary>
    /// Press sets Wait only when skill B can fire; after chargingDelay it becomes Charing, after a
    /// further chargingTime Charged, and release always resets to None. Press at t=1.0 gives
    /// Charing from 1.1 and Charged from 1.5.
    /// </summary>
    private enum ChargingState {
        None = 0,
        Wait = 1,
        Charing = 2,
        Charged = 3
    }

    /// <summary>
    /// Fractions added to 1 as multipliers for hp and damage (hp 0.2 gives ×1.2); cooltime is
    /// passed to skills as a decrease, and magnetic becomes the magnet radius.
    /// </summary>
    public struct UpgradeValue {
        public float hp;
        public float damage;
        public float cooltime;
        public float magnetic;
    }

    /// <summary>
    /// Awake hooks the OnUpdate of damage, hp, speed and cooltime to the matching Update method, so
    /// changing one of these values recomputes that stat.
    /// </summary>
    public class BuffValue {
        public Float damage
            = new Float();
        public Float hp
            = new Float();
        public Float coin
            = new Float();
        public Float speed
            = new Float();
        public Float cooltime
            = new Float();
    }

    public event Action OnSkillB;
    public event Action OnSkillU;
    public event Action OnAcquireGem;
    public event Action OnAcquireCoin;
    public event Action OnUpdatePosionItem;
    public event Action<int> OnIncreaseScore;
    public event Action<Buff> OnAddBuff;
    public event Action<Buff> OnRemoveBuff;
    public event Action OnUpdateMaxHp;

    /// <summary>
    /// Set by Generate to the most recently generated champion.
    /// </summary>
    public static Champion instance;

    /// <summary>
    /// Key into skins; the inspector offers keys from GetSkinIds and calls UpdateSkin when it
    /// changes.
    /// </summary>
    [Header("Champion")]
    [SerializeField]
    [ValueDropdown("GetSkinIds"), OnValueChanged("UpdateSkin")]
    protected string selectedSkinId;
    [SerializeField]
    private Skill m_skillB;
    [SerializeField]
    private Skill m_skillU;

    [SerializeField]
    private Animator ultimateAnimator;
    /// <summary>
    /// Slow factor and duration that UltimateEffect hands to TimeManager.AddTimeScale.
    /// </summary>
    private const float ultTimeScale = 0.1f;
    private const float ultSlowDuring = 0.6f;

    /// <summary>
    /// Seconds, compared with Time.time by FixedUpdate for the Wait and Charing phases.
    /// </summary>
    private const float chargingDelay = 0.1f;
    private const float chargingTime = 0.4f;
    /// <summary>
    /// Checked by the move, facing, jump and ActiveSkill overrides, which return early while it is
    /// set.
    /// </summary>
    private bool isLocked;
    private Rigidbody2D rb;

    public PosionStoreItem posionItem { get; private set; }
    private Skill[] skills;
    private float coinRate;
    private float coomtime;
    public Skill skill_B {
        get { return m_skillB; }
    }
    public Skill skill_U {
        get { return m_skillU; }
    }
    [HideInInspector]
    public BuffValue buffValue;
    private Magnet magnet;
    [SerializeField]
    private Dictionary<string, CharacterAnimator> skins = new Dictionary<string, CharacterAnimator>();
    /// <summary>
    /// Returns the list itself, so additions through it bypass AddBuff and its event.
    /// </summary>
    public List<Buff> buffs {
        get {
            return buffs_;
        }
    }
    private List<Buff> buffs_ = new List<Buff>();
    private float buffDamageIncrease;

    /// <summary>
    /// Chance from 0 to 1 that a kill drops a coin, read from TierTable for the current tier in
    /// Generate.
    /// </summary>
    private float discoinRate;
    public Combo combo { get; private set; }
    public UpgradeValue upgrade { get; private set; }
    private Vector2 deadPosition;
    private ChargingState charge;

    /// <summary>
    /// Time.time at which the current charge phase began.
    /// </summary>
    private float atCharge;

    [Header("Charge")]
    private Animator chargeAnimator;

    /// <summary>
    /// Order matters: Awake already ran inside Instantiate for an active prefab, so the upgrade is
    /// only known afterwards and InitStatus runs again to apply it.
    /// </summary>
    public static Champion Generate(string championId, string skinId, Champion.UpgradeValue upgrade) {
        var prefab = ChampionTable.GetPrefab(championId);
        var ret = Instantiate(prefab);
        ret.SetSkin(skinId);
        ret.upgrade = upgrade;
        ret.InitStatus(ret.status);
        ret.discoinRate = TierTable.GetDisCoinRate(StageManager.currentTier);
        instance = ret;
        return ret;
    }

    protected override void InitStatus(Status status) {
        base.InitStatus(status);
        // Awake set the radius while upgrade still held its default, so it is set again here with
        // the real value.
        magnet.SetRadius(upgrade.magnetic);
    }

    /// <summary>
    /// Every hit of the basic attack calls Charge, filling the gauge of each child skill; the
    /// attack animation plays only when the skill actually fires.
    /// </summary>
    public override bool SkillA(Skill.Option option, IHitableObject target = null) {
        option.OnHit += Charge;
        if(!ActiveSkill(skillA, option, target)) {
            return false;
        }
        animator.Attack();
        return true;
    }

    public bool HasPosionItem() {
        return posionItem != null;
    }

    public void AcquirePosionItem(PosionStoreItem posionItem) {
        this.posionItem = posionItem;
        if(OnUpdatePosionItem != null) OnUpdatePosionItem();
    }

    public void UsePosionItem() {
        if(posionItem == null) {
            return;
        }
        // A potion with a duration adds a buff, an immediate one acts once; either way the potion is
        // used up.
        if(posionItem.hasDuring) {
            AddBuff(posionItem.GetBuff());
        } else {
            posionItem.GetBuff().Active(this);
        }
        posionItem = null;
        if(OnUpdatePosionItem != null) OnUpdatePosionItem();
    }

    /// <summary>
    /// Loops over the child skills gathered in Awake, charging each one per hit.
    /// </summary>
    public void Charge(IHitableObject target) {
        for(int i = 0; i < skills.Length; i++)
            skills[i].Charge();

    }

    /// <summary>
    /// Wires events once per champion: kills, combo changes and the four buff Floats all lead back
    /// to the stat Update methods here.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        damagedTextColor = Color.red;
        rb = GetComponent<Rigidbody2D>();
        skills = GetComponentsInChildren<Skill>();

        OnKill += KillEvent;
        combo = ChampionTable.GetComboInstance();
        combo.SetOwner(this);
        combo.OnUpdate += UpdateDamage;
        magnet = ChampionTable.GetMagnetInstance();
        // The magnet is placed at the champion before parenting, so it stays centered and follows
        // it.
        magnet.transform.position = GetPosition();
        magnet.transform.SetParent(transform);
        magnet.SetRadius(upgrade.magnetic);

        chargeAnimator = ChampionTable.GetChargeAnimatorInstance();
        chargeAnimator.transform.SetParent(transform);
        chargeAnimator.transform.position = GetPosition();

        buffValue = new BuffValue();
        buffValue.damage.OnUpdate += UpdateDamage;
        buffValue.cooltime.OnUpdate += UpdateCooltime;
        buffValue.hp.OnUpdate += UpdateMaxHp;
        buffValue.speed.OnUpdate += UpdateSpeed;
        // Start recomputes maxHp and fills hp again once the stats are known.
        hp = maxHp;

        skill_B.OnCharge += () => AudioManager.PlaySound("guage_full");
        skill_U.OnCharge += () => AudioManager.PlaySound("guage_full2");
        skill_B.OnActive += () => {
            if(OnSkillB != null) OnSkillB();
        };
        skill_U.OnActive += () => {
            if(OnSkillU != null) OnSkillU();
        };

    }

    /// <summary>
    /// Float events fire only on change, so each stat is computed once here; the closing hp = maxHp
    /// overrides any partial heal from UpdateMaxHp.
    /// </summary>
    protected override void Start() {
        base.Start();
        UpdateMaxHp();
        UpdateDamage();
        UpdateCooltime();
        UpdateSpeed();
        hp = maxHp;
    }

    /// <summary>
    /// Result is truncated to int: base 100, upgrade 0.2, buff 0.5 gives 100×1.2×1.5 = 180. A rise
    /// from 120 to 180 heals 60, keeping the missing hp the same; a drop does not lower current hp
    /// here.
    /// </summary>
    public void UpdateMaxHp() {
        var oldMaxHp = maxHp;
        maxHp = (int)(status.maxHp
                            * (1 + upgrade.hp)
                            * (1 + buffValue.hp));
        if(oldMaxHp < maxHp) {
            Heal(maxHp - oldMaxHp);
        }
        if(OnUpdateMaxHp != null) OnUpdateMaxHp();
    }

    /// <summary>
    /// The sound plays on every heal, including the one UpdateMaxHp makes.
    /// </summary>
    public override void Heal(int hp) {
        base.Heal(hp);
        AudioManager.PlaySound("posion");
    }

    /// <summary>
    /// Four factors multiply: base 10, upgrade 0.1, buff 0, combo 0.5 gives 10×1.1×1×1.5 = 16.5.
    /// </summary>
    public void UpdateDamage() {
        damage = status.damage
                     * (1 + upgrade.damage)
                     * (1 + buffValue.damage)
                     * (1 + combo.damageIncrease); ;
    }

    /// <summary>
    /// Upgrade and buff decreases add rather than multiply: 0.1 and 0.2 give 0.3 for every skill.
    /// </summary>
    public void UpdateCooltime() {
        var cooltime = upgrade.cooltime
                       + buffValue.cooltime;
        SetCooltime(cooltime);
    }

    public void UpdateSpeed() {
        var speed = status.speed
                    * (1 + buffValue.speed);
        SetSpeed(speed);
    }

    private void SetCooltime(float cooltime) {
        foreach(var skill in skills) {
            skill.SetCooltimeDecrease(cooltime);
        }
    }

    /// <summary>
    /// Kinematic with zero velocity keeps physics from moving the body while locked.
    /// </summary>
    public void Lock() {
        rb.isKinematic = true;
        rb.velocity = Vector2.zero;
        isLocked = true;
        Stop();
    }

    public void UnLock() {
        rb.isKinematic = false;
        isLocked = false;
    }

    public override void Jump() {
        if(isLocked) {
            return;
        }
        base.Jump();
    }

    public void Hold(bool flag) {
        if(flag) {
            Lock();
        } else {
            UnLock();
        }
    }

    public override void MoveLeft() {
        if(isLocked) {
            return;
        }
        base.MoveLeft();
    }

    public override void MoveRight() {
        if(isLocked) {
            return;
        }
        base.MoveRight();
    }

    protected override void FacingLeft() {
        if(isLocked) {
            return;
        }
        base.FacingLeft();
    }

    protected override void FacingRight() {
        if(isLocked) {
            return;
        }
        base.FacingRight();
    }

    /// <summary>
    /// SkillA, SkillB and SkillU all pass through here, so a lock blocks all three.
    /// </summary>
    public override bool ActiveSkill(Skill skill, Skill.Option option, IHitableObject target = null) {
        if(isLocked) {
            return false;
        }
        return base.ActiveSkill(skill, option, target);
    }

    /// <summary>
    /// Score grows with the combo: a combo increase of 0.35 gives (1.35×100) = 135. A coin drops
    /// only when the random roll is no greater than discoinRate, so 0.3 means about three kills in
    /// ten.
    /// </summary>
    private void KillEvent(IHitableObject target) {
        var increase = (int)((1 + combo.damageIncrease) * 100);
        if(OnIncreaseScore != null) OnIncreaseScore(increase);
        if(discoinRate < UnityEngine.Random.Range(0f, 1f)) {
            return;
        }
        AcquireCoin();
        AudioManager.PlaySound("coin");
        EffectAnimator.Play("gold fx", target.GetPosition() + 0.7f * Vector3.up);
    }

    /// <summary>
    /// The buff is activated before it is listed and announced.
    /// </summary>
    public void AddBuff(Buff buff) {
        buff.Active(this);
        buffs.Add(buff);
        if(OnAddBuff != null) OnAddBuff(buff);
    }

    public void RemoveBuff(Buff buff) {
        buff.Destroy();
        buffs.Remove(buff);
        if(OnRemoveBuff != null) OnRemoveBuff(buff);
    }

    public bool SkillB(IHitableObject target = null) {
        return SkillB(new Skill.Option(), target);
    }

    public virtual bool SkillB(Skill.Option option, IHitableObject target = null) {
        return ActiveSkill(skill_B, option, target);
    }

    /// <summary>
    /// Only this overload plays the ultimate slow and animation, and only after the skill fired;
    /// calling the option overload directly skips them.
    /// </summary>
    public bool SkillU(IHitableObject target = null) {
        var ret = SkillU(new Skill.Option(), target);
        if(!ret) {
            return false;
        }
        UltimateEffect();
        return true;
    }

    protected void UltimateEffect() {
        AudioManager.PlaySound("ultimate");
        // The slow takes a key of its own, so a second ultimate or the death slow can overlap it.
        TimeManager.instance.AddTimeScale(ultTimeScale, ultSlowDuring);
        ultimateAnimator.Play("UltimateEffect");
    }

    public virtual bool SkillU(Skill.Option option, IHitableObject target = null) {
        return ActiveSkill(skill_U, option, target);
    }

    /// <summary>
    /// Skill visuals switch first, then UpdateSkin swaps the animator; skinName must be a key of
    /// skins.
    /// </summary>
    protected virtual void SetSkin(string skinName) {
        selectedSkinId = skinName;
        skillA.SetSkin(skinName);
        skill_B.SetSkin(skinName);
        skill_U.SetSkin(skinName);
        UpdateSkin();
    }

    private List<string> GetSkinIds() {
        if(skins == null || skins.Count == 0) {
            return new List<string>();
        }
        return skins.Keys.ToList();
    }

    /// <summary>
    /// Hides every skin and shows the selected one as the animator; a selectedSkinId missing from
    /// skins throws from the dictionary indexer.
    /// </summary>
    private void UpdateSkin() {
        skins.Values.ForEach((skin) => skin.gameObject.SetActive(false));
        animator = skins[selectedSkinId];
        animator.gameObject.SetActive(true);
    }

    public void AcquireCoin() {
        if(OnAcquireCoin != null) OnAcquireCoin();
    }

    public void AcquireGem() {
        if(OnAcquireGem != null) OnAcquireGem();
    }

    public override bool Dead() {
        if(!base.Dead()) {
            return false;
        }
        //게임캐릭터 사망 시 게임 시간 조절.
        TimeManager.instance.AddTimeScale(0.3f, this);
        // The "dead" key pairs with the call in Resurrection that lifts this invincibility.
        Invinsible(true, "dead");
        // Saved so Resurrection can search for ground near where the champion fell.
        deadPosition = transform.position;
        rb.velocity = Vector2.zero;
        rb.AddForce(Vector2.up * 600);
        Lock();
        return true;
    }

    /// <summary>
    /// Reverses Dead: the time scale keyed by this object is removed, invincibility under "dead"
    /// ends three seconds later, and the champion reappears 6 units above and 0.64 right of the
    /// topmost ground near its death point before unlocking.
    /// </summary>
    public override void Resurrection() {
        base.Resurrection();
        //게임캐릭터 부활 시 게임 시간 조절.
        TimeManager.instance.RemoveTimeScale(0f, this);
        AudioManager.PlaySound("revive");
        Stop();
        isAttacking = false;
        Action unInvinsible = delegate {
            Invinsible(false, "dead");
        };
        StartCoroutine(unInvinsible.After(3f));
        (animator as ChampionAnimator).Resurrection();
        transform.position = FindNearGround(deadPosition).transform.position + Vector3.up * 6 + Vector3.right * 0.64f;
        UnLock();
    }

    /// <summary>
    /// First grows a circle cast of radius 1, 2, 3 until it touches Ground. It then climbs: each
    /// found collider is disabled so the next upward 2-unit ray, cast from its position plus (0.5,
    /// 1.5), cannot hit it again. All disabled colliders are re-enabled and the last one hit is
    /// returned, so a column of three tiles yields the top tile. About a hundred climbs throws.
    /// </summary>
    private Collider2D FindNearGround(Vector3 center) {
        var r = 1;
        RaycastHit2D curHit;
        int layerMask = 1 << LayerMask.NameToLayer("Ground");
        do {
            curHit = Physics2D.CircleCast(center, r++, Vector3.zero, 0, layerMask);

        } while(!curHit || curHit.collider == null);
        var recLimit = 100;
        HashSet<Collider2D> visited
            = new HashSet<Collider2D>();
        while(true) {
            if(recLimit-- < 0) {
                throw new Exception("Max Rec Limit");
            }
            visited.Add(curHit.collider);
            curHit.collider.gameObject.SetActive(false);
            var nextHit
                = Physics2D.Raycast(curHit.transform.position + new Vector3(0.5f, 1.5f), Vector3.up,
                2f, layerMask);
            if(!nextHit) {
                break;
            }
            Debug.Log(nextHit.collider.gameObject.name);
            curHit = nextHit;
        }
        foreach(var collider in visited) {
            collider.gameObject.SetActive(true);
        }
        return curHit.collider;
    }

    /// <summary>
    /// Skill A fires on every press; charging starts only if skill B is ready.
    /// </summary>
    public void PressAttack() {
        SkillA();
        if(!skill_B.CanActive()) {
            return;
        }
        atCharge = Time.time;
        charge = ChargingState.Wait;
    }

    /// <summary>
    /// Releasing before Charged resets the state without firing skill B.
    /// </summary>
    public void ReleaseAttack() {
        if(charge == ChargingState.Charged) {
            SkillB();
        }
        chargeAnimator.SetInteger("Charge State", 0);
        charge = ChargingState.None;
    }

    /// <summary>
    /// Skill A regains charge every physics step; in FixedUpdate Time.deltaTime equals the fixed
    /// step.
    /// </summary>
    protected void FixedUpdate() {
        skillA.Charge(Time.deltaTime);
        if(charge == ChargingState.None) {
            return;
        } else if(charge == ChargingState.Wait) {
            if(Time.time < atCharge + chargingDelay) {
                return;
            }
            chargeAnimator.SetInteger("Charge State", 1);
            // The Charing phase is timed from here, not from the press.
            atCharge = Time.time;
            charge = ChargingState.Charing;
        } else if(charge == ChargingState.Charing) {
            if(Time.time < atCharge + chargingTime) {
                return;
            }
            chargeAnimator.SetInteger("Charge State", 2);
            AudioManager.PlaySound("charged");
            charge = ChargingState.Charged;
        }
    }


}
