using UnityEngine;

/// <summary>
/// Hits every target in a circle around this transform, once per owner.
/// </summary>
public class Skill_AreaHit_Circle : MonoBehaviour, IAreaHit
{
    [SerializeField] private float radius = 1f;

    public void Active(Attack attack, TargetTags targetTags)
    {
        HitableBody.HitAll(Physics2D.OverlapCircleAll(transform.position, radius, Attack.HitableLayerMask), attack, targetTags);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
