/*
 * A pooled projectile that moves in a straight line every frame after Shooted and deactivates
 * itself after a set time or on a qualifying hit. Collisions are filtered by a target tag mask. A
 * Ground hit passes null, and any other hit hands the Attack to the HitableBody's owner. Hit then
 * plays an optional effect, raises OnHit, and disables the bullet unless it penetrates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class Bullet : PoolableObject {

    public event Action<IHitableObject> OnHit;

    [Header("Bullet")]

    [SerializeField]
    private bool useHitEffect = true;

    [SerializeField]
    private bool usePenetration;

    [SerializeField]
    private bool useScale;

    [ShowIf("useScale")]
    [SerializeField]
    private Vector2 effectScale;

    [SerializeField]
    private bool holdRotation;

    [ShowIf("useHitEffect")]
    [ValueDropdown("GetEffectNames")]
    [SerializeField]
    private string hitEffectName;

    public event Action OnDestroy;

    public Attack attack { get; private set; }
    public TargetTags targetTags { get; private set; }
    public Character owner => attack.owner;

    private SpriteRenderer sr;
    private Vector3 velocity;

    private void Update() {

        transform.position += velocity * Time.deltaTime;

    }

    private void OnDisable() {
        StopAllCoroutines();
    }

    public virtual void Shooted(Attack attack, float speed, Vector2 direction, float duration, TargetTags targetTags) {

        this.attack = attack;
        this.targetTags = targetTags;

        if(!holdRotation) {
            transform.right = direction;
        }

        // Direction is normalized so speed alone sets the pace: direction (3,4) with speed 10
        // gives velocity (6,8) units per second.
        velocity = direction.normalized * speed;

        // The lifetime timer is stopped by Disable or OnDisable, so a reused bullet does not
        // inherit an old timer.
        StartCoroutine(Disabling(duration));

    }

    private IEnumerator Disabling(float after) {

        yield return new WaitForSeconds(after);
        Disable();

    }

    private void OnTriggerEnter2D(Collider2D collision) {

        var tag = HitableBody.TagToEnum(collision.tag);

        if(tag == TargetTags.None)
            return;

        // targetTags is a bit mask, and any shared bit lets the hit through.
        if((tag & targetTags) == 0)
            return;

        //어차피 벽은 충돌로 막는데... 뭐.. 혹시 몰라 추가
        if(tag == TargetTags.Ground) {
            Hit(null);
            return;
        }

        var body = collision.GetComponent<HitableBody>();
        Hit(body.owner);

    }


    protected virtual void Hit(IHitableObject target) {

        if(target != null)
            target.Hited(attack);

        if(useHitEffect) {

            // Offsets the effect by up to 0.1 units on each axis. Scale comes from effectScale or
            // from the bullet's own scale.
            var rx = UnityEngine.Random.Range(-0.1f, 0.1f);
            var ry = UnityEngine.Random.Range(-0.1f, 0.1f);
            var pos = new Vector3(rx, ry);
            Vector2 scale = useScale ? effectScale : (Vector2) transform.localScale;

            EffectAnimator.Play(hitEffectName, transform.position + pos, scale);

        }

        OnHit?.Invoke(target);

        // Penetrating bullets stay active and can hit again until their lifetime ends.
        if(!usePenetration)
            Disable();


    }

    public virtual void Disable() {

        StopAllCoroutines();
        // OnDestroy fires after deactivation, so listeners see the object already inactive.
        gameObject.SetActive(false);
        OnDestroy?.Invoke();


    }

    protected List<string> GetEffectNames() {
        return EffectTable.GetEffectNames();
    }


}
