using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hits every target in a box centred on this transform, once per owner.
/// </summary>
public class Skill_AreaHit_Box : MonoBehaviour, IAreaHit
{
    [SerializeField] private Vector2 size = Vector2.one;

    /// <summary>
    /// Each accepted hit runs attack.OnHit through the target's Hited.
    /// </summary>
    public void Active(Attack attack, TargetTags targetTags)
    {
        var colliders = Physics2D.OverlapBoxAll(transform.position, size, transform.eulerAngles.z, Attack.HitableLayerMask);
        var hited = new HashSet<IHitableObject>();
        for (int i = 0; i < colliders.Length; i++)
        {
            var collider = colliders[i];
            if (!HitableBody.CanHit(collider.tag, targetTags))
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

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position, size);
    }
}
