/*
 * Serves two inspector-edited name lists, one for projectiles and one for effects, returning the
 * stored lists themselves so that edits made by callers change the table.
 */
using System.Collections.Generic;
using UnityEngine;

public class NamingTable : SingletonScriptableObject<NamingTable>
{
    [Header("Projectile")]
    [SerializeField]
    private List<string> projectimeNames;

    [Header("Effect")]
    [SerializeField]
    private List<string> effectNames;

    public static List<string> GetProjectileNames()
    {
        return instance.projectimeNames;
    }

    public static List<string> GetEffectNames()
    {
        return instance.effectNames;
    }
}
