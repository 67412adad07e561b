using UnityEngine;

/// <summary>
/// Hits every target in a box centred on this transform, once per owner.
/// </summary>
public class Skill_AreaHit_Box : MonoBehaviour, IAreaHit
{
    [SerializeField] private Vector2 size = Vector2.one;

    public void Active(Attack attack, TargetTags targetTags)
    {
        HitableBody.HitAll(Physics2D.OverlapBoxAll(transform.position, size, transform.eulerAngles.z, Attack.HitableLayerMask), attack, targetTags);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position, size);
    }
}
