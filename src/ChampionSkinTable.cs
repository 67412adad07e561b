/*
 * Defines a list of skins for each champion. Each skin has an id, a price that the inspector hides
 * for default skins, and an optional buff picked from BuffTable's skin buff ids. Lookups go
 * through the shared instance by champion id.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public struct ChampionSkinData
{
    public string skinId;

    [HideIf("isDefaultSkin")]
    public string price;
    public bool isDefaultSkin;

    #region Buff

    [OnValueChanged("UpdateHasBuff")]
    public bool hasBuff;

    [ShowIf("hasBuff")]
    [ValueDropdown("GetBuffIds")]
    public string buffId;

    private List<string> GetBuffIds()
    {
        return BuffTable.GetSkinBuffIds();
    }

    private void UpdateHasBuff()
    {
        // Runs when hasBuff is edited, so turning the buff off also drops the chosen buff id.
        if (!hasBuff)
            buffId = null;
    }

    #endregion

}

public class ChampionSkinTable : SingletonScriptableObject<ChampionSkinTable>
{
    [Serializable]
    public struct ChampionSkinDataKV
    {
        [TableColumnWidth(70)]
        public string championId;

        [TableList]
        public List<ChampionSkinData> skins;
    }

    public const string DefaultSkinId = "normal";

    [TableList]
    [SerializeField]
    private List<ChampionSkinDataKV> champions;

    public static List<ChampionSkinData> GetSkinDatas(string championId)
    {
        // The entry is a struct copy, but skins is a reference, so callers get the stored list
        // itself.
        return GetChampion(championId).skins;
    }

    private static ChampionSkinDataKV GetChampion(string championId)
    {
        // Linear search; the first entry with a matching id wins.
        foreach (var champion in instance.champions)
        {
            if (champion.championId == championId)
                return champion;
        }
        throw new Exception("Can't Find " + championId);
    }
}
