/*
 * Runs a chain-dash skill. The owner is held, made invincible and has its animator disabled. Then,
 * up to targetCount times, it picks the nearest hittable target in range that it has not already
 * hit, turns the body toward it, tweens the owner onto it over interval seconds and hits it, while
 * the main camera follows the owner's x. Afterwards the owner returns to its starting position and
 * rotation, and the skid trail is hidden after its trail time. Invincibility ends two seconds
 * after that. hitedTargets prevents repeat hits within one activation and is cleared at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using Random = UnityEngine.Random;


public class Skill_MY_B : Skill 
{
    private HashSet<GameObject> hitedTargets = new HashSet<GameObject>();
    [Header("MY B")]
    [SerializeField] [UsedImplicitly] private TrailRenderer skid;
    [SerializeField] [UsedImplicitly] private int targetCount;
    [SerializeField] [UsedImplicitly] private float range;
    [SerializeField] [UsedImplicitly] private float interval;
    [SerializeField] [UsedImplicitly] private GameObject body;

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        StartCoroutine(Activing(attack, targetTags));
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        throw new System.NotImplementedException();
    }

    private IHitableObject GetTarget(TargetTags targetTags)
    {
        // Collects hittable colliders around this object's position within range. The filter below
        // keeps only those allowed by the target tags and not yet hit in this activation.
        var hits = Physics2D.CircleCastAll(transform.position, range, Vector3.zero, 1f, Attack.HitableLayerMask);
        hits = hits
            .Where(
                (target) =>
                    HitableBody.CanHit(target.collider.tag, targetTags) && !hitedTargets.Contains(target.collider.gameObject))
            .ToArray();

        if (hits.Length == 0)
        {
            return null;
        }

        // Orders by squared distance, which gives the same order as distance, so hits[0] is the
        // nearest. For example, targets 3 and 4 units away compare as 9 and 16, and the first
        // wins.
        Array.Sort(hits, (t1, t2) =>
        {
            var dist1 = (transform.position - t1.transform.position).sqrMagnitude;
            var dist2 = (transform.position - t2.transform.position).sqrMagnitude;

            return dist1.CompareTo(dist2);
        });

        return hits[0].collider.GetComponent<HitableBody>().owner;
    }

    private IEnumerator Activing(Attack attack, TargetTags targetTags)
    {
        isActiving = true;

        ((Champion)owner).Hold(true);
        owner.animator.Disable();
        owner.Invinsible(true, this);
        body.gameObject.SetActive(true);

        skid.gameObject.SetActive(true);

        var originPosition = owner.transform.position;
        var originRotation = owner.transform.rotation;

        for (int i = 0; i < targetCount; i++)
        {
            var target = GetTarget(targetTags);
            if (target == null)
            {
                // Ends the chain early when no unhit target is left in range.
                break;
            }

            hitedTargets.Add(target.GetTransform().gameObject);

            body.transform.right = (target.GetPosition() - transform.position);
            owner.transform.DOMove(target.GetPosition(), interval);

            // The hit lands at the start of the dash, not on arrival.
            target.Hited(attack);

            var endTime = Time.time + interval;
            var camY = Camera.main.transform.position.y;
            var camZ = Camera.main.transform.position.z;

            // Waits out the dash frame by frame, keeping the camera's y and z and following only
            // the owner's x.
            while (Time.time < endTime)
            {
                Camera.main.transform.position = new Vector3(owner.transform.position.x, camY, camZ);
                yield return new WaitForEndOfFrame();
            }
        }

        body.gameObject.SetActive(false);

        owner.animator.Enable();
        ((Champion)owner).Hold(false);
        isActiving = false;
        hitedTargets.Clear();

        // Brief tween back to where the dash began; rotation is restored at once.
        owner.transform.DOMove(originPosition, 0.1f);
        owner.transform.rotation = originRotation;

        yield return new WaitForSeconds(skid.time);
        skid.gameObject.SetActive(false);
        
        // Invincibility outlasts the dash by the trail time plus two seconds.
        yield return new WaitForSeconds(2f);
        owner.Invinsible(false, this);
    }
}
