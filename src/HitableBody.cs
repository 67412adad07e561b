using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Put on a hitable collider; its tag ("Champion", "Monster", "Ground") says what kind of target
/// it is and owner is who takes the hit.
/// </summary>
public class HitableBody : MonoBehaviour
{
    private IHitableObject owner_;

    /// <summary>
    /// Defaults to the Character above this collider.
    /// </summary>
    public IHitableObject owner
    {
        get
        {
            if (owner_ == null)
            {
                owner_ = GetComponentInParent<Character>();
            }
            return owner_;
        }
    }

    /// <summary>
    /// Untracked tags give TargetTags.None.
    /// </summary>
    public static TargetTags TagToEnum(string tag)
    {
        switch (tag)
        {
            case "Champion":
                return TargetTags.Champion;
            case "Monster":
                return TargetTags.Monster;
            case "Ground":
                return TargetTags.Ground;
            default:
                return TargetTags.None;
        }
    }

    /// <summary>
    /// True when the tag is a tracked kind inside the mask.
    /// </summary>
    public static bool CanHit(string tag, TargetTags mask)
    {
        var target = TagToEnum(tag);
        return target != TargetTags.None && (target & mask) != 0;
    }

    /// <summary>
    /// Hits the owner of each collider whose tag is in targetTags, once per owner; each accepted
    /// hit runs attack.OnHit through the target's Hited.
    /// </summary>
    public static void HitAll(Collider2D[] colliders, Attack attack, TargetTags targetTags)
    {
        var hited = new HashSet<IHitableObject>();
        for (int i = 0; i < colliders.Length; i++)
        {
            var collider = colliders[i];
            if (!CanHit(collider.tag, targetTags))
            {
                continue;
            }
            var body = collider.GetComponent<HitableBody>();
            if (body == null || body.owner == null || !hited.Add(body.owner))
            {
                continue;
            }
            body.owner.Hited(attack);
        }
    }
}
