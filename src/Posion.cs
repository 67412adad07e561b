/*
 * Heals by hp × maxHp, truncated; hp 0.3, maxHp 100 heals 30.
 */
using UnityEngine;

public class Posion : Item
{
    [SerializeField]
    float hp;

    protected override void Active(Champion champion)
    {
        champion.Heal((int)(champion.maxHp * hp));
    }
}
