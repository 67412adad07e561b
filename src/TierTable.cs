/*
 * Stores settings for each tier: a theme color keyed by tier and a list of TierData rows giving
 * the coin rate, rewards and the platform sets used to generate a map. Row lookups use the tier's
 * int value minus one, so the first row belongs to the tier whose value is 1.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class TierData
{
    [TableColumnWidth(90)]
    public string tierName;

    [Range(0,1)]
    [TableColumnWidth(90)]
    public float disCoinRate;
    public PlatformGeneratingData generatingData;

    [TableColumnWidth(60)]
    public int resCoin;
    [TableColumnWidth(60)]
    public int adGold;
}

[Serializable]
public class PlatformGeneratingData
{
    public int mapLength;

    public PlatformSet src;

    public JunglePlatformSet jungle;

    public BossPlatformSet boss;

    [AssetList(Path = "Prefabs/PlatformSets/Middles")]
    public PlatformSet[] middles;
}

public class TierTable : SingletonScriptableObject<TierTable>
{
    [SerializeField]
    private SortedDictionary<Tier, Color> themeColors;

    [TableList]
    [SerializeField]
    private List<TierData> tierDatas;

    public static PlatformGeneratingData GetPlatformGeneratingData(Tier tier)
    {
        // A tier whose int value is 0 gives index -1 and throws ArgumentOutOfRangeException, as do
        // values beyond the end of the list.
        return instance.tierDatas[(int)tier - 1].generatingData;
    }

    public static float GetDisCoinRate(Tier tier)
    {
        return instance.tierDatas[(int)tier - 1].disCoinRate;
    }

    public static Color GetColor(Tier tier)
    {
        // A tier without a color entry throws KeyNotFoundException.
        return instance.themeColors[tier];
    }

    public static int GetResCoin(Tier tier)
    {
        return instance.tierDatas[(int)tier - 1].resCoin;
    }
    public static int GetAdGold(Tier tier)
    {
        // An unranked (never played) champion gets Bronze's ad gold.
        return instance.tierDatas[Mathf.Max((int)tier, 1) - 1].adGold;
    }
}
