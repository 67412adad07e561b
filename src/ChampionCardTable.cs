/*
 * Holds the purchasable champion cards and reads them through the shared table instance. Each card
 * has a price, which the inspector hides for default champions, and a list of conditions that pair
 * another champion id with a tier. The condition's id dropdown is filled from the table's own card
 * ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class ChampionCardData
{
    [Serializable]
    public class PurchaseConditionData
    {
        [ValueDropdown("GetChampionIds")]
        public string championId;
        public Tier tier;

        private List<string> GetChampionIds()
        {
            // Lists every card id except the one this condition currently holds.
            return ChampionCardTable.GetChampionIds().Where(id => id != championId).ToList();
        }
    }

    public string id;
    public string contentId;

    [HideIf("isDefaultChampion")]
    public int price;
    public bool isDefaultChampion;

    [TableList]
    public List<PurchaseConditionData> purchaseConditions = new List<PurchaseConditionData>();
}

public class ChampionCardTable : SingletonScriptableObject<ChampionCardTable>
{
    [SerializeField]
    private List<ChampionCardData> datas;

    public static List<string> GetChampionIds()
    {
        return instance.datas.Select(data => data.id).ToList();
    }


    public static List<ChampionCardData> GetDatas()
    {
        return instance.datas;
    }

    public static ChampionCardData GetData(string id)
    {
        // SingleOrDefault also throws if two cards share the id.
        var data = instance.datas.Where(data_ => data_.id == id).SingleOrDefault();
        if (data == null)
            throw new Exception("Not Contain's Key " + id);

        return data;
    }
}
