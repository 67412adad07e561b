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
        set { owner_ = value; }
    }

    private void Awake()
    {
        if (owner_ == null)
        {
            owner_ = GetComponentInParent<Character>();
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
}
