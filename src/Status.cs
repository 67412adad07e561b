/*
 * Base stats that Champion scales by upgrade, buff and combo factors.
 */
using System;
using UnityEngine;

[Serializable]
public class Status
{
    public int maxHp;
    public float speed;
    public float damage = 1f;
}
