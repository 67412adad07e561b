/*
 * Singleton asset holding the store's item rows and the pool of buff ids that the random-buff item
 * draws from.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using Sirenix.OdinInspector;

public class ItemStoreTable : SingletonScriptableObject<ItemStoreTable>
{
    [TableList][SerializeField]
    private List<StoreItemData> datas;

    [SerializeField]
    private List<string> randomBuffIds;

    public static IEnumerable<string> GetItemIds()
    {
        return instance.datas.Select(d => d.id);
    }

    public static IEnumerable<string> GetRandomBuffIds()
    {
        return instance.randomBuffIds;
    }

    public static StoreItemData GetItemData(string id)
    {
        // Linear search that returns the first row with a matching id and throws when no row
        // matches.
        foreach (var data in instance.datas)
        {
            if (data.id == id)
            {
                return data;
            }
        }

        throw new Exception("Can't Find " + id);
    }
}
