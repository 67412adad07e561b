/*
 * Looks up a ChampionAnimator by champion name and then by skin name, using one nested dictionary
 * held by the shared instance; GetSkinIds copies the inner keys into a new list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChampionAnimatorTable : SingletonScriptableObject<ChampionAnimatorTable>
{
    [SerializeField]
    private Dictionary<string, Dictionary<string, ChampionAnimator>> skinPrefabs;

    public static List<string> GetSkinIds(string championName)
    {
        return new List<string>(instance.skinPrefabs[championName].Keys);
    }

    public static ChampionAnimator GetSkinPrefab(string championName, string skinName)
    {
        return instance.skinPrefabs[championName][skinName];
    }
}
