/*
 * Shared spawner for damage numbers: the static Float takes a DamageTextInstance from a pool of 10
 * and shows it at a spot shifted up to half a unit left or right.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DamageText : StaticComponent<DamageText>
{
    [SerializeField]
    private DamageTextInstance prefab;

    private Vector3 originScale;

    private GameObjectPool<DamageTextInstance> pool;

    private Dictionary<Text, Rigidbody2D> rbs;

    private void Awake()
    {
        rbs = new Dictionary<Text, Rigidbody2D>();
        originScale = prefab.transform.localScale;
        pool = new GameObjectPool<DamageTextInstance>(prefab, 10, text => text.transform.SetParent(transform), null);
    }

    public static void Float(int damage, Vector3 position, Color color)
    {
        // The random horizontal offset in [-0.5, 0.5] keeps numbers from the same spot from
        // stacking exactly.
        instance.Float_(damage, position + Random.Range(-0.5f, 0.5f) * Vector3.right, color);
    }

    private void Float_(int damage, Vector3 position, Color color)
    {
        pool.GetPooledObject().Float(damage, position, color);
    }
}
