/*
 * Holds three serialized lists of BuffData in a singleton ScriptableObject and finds entries by
 * buffId. GetBuffDatas walks datas, then skinBuffs, then storeBuffs, so when an id appears in more
 * than one list, the first match in that order wins.
 */
using Sirenix.OdinInspector;
using UnityEngine;

using Sirenix.Serialization;

using System;
using System.Linq;
using System.Collections.Generic;

using Object = UnityEngine.Object;

public class BuffTable : SingletonScriptableObject<BuffTable>
{
    [Header("Store")]
    [TableList, SerializeField]
    List<BuffData> storeBuffs;
    [Header("Skin")]
    [TableList, SerializeField]
    List<BuffData> skinBuffs;
    [Header("Else")]
    [TableList, SerializeField]
    List<BuffData> datas;

    static IEnumerable<BuffData> GetBuffDatas()
    {
        for (int i = 0; i < instance.datas.Count; i++)
            yield return instance.datas[i];
        for (int i = 0; i < instance.skinBuffs.Count; i++)
            yield return instance.skinBuffs[i];
        for (int i = 0; i < instance.storeBuffs.Count; i++)
            yield return instance.storeBuffs[i];
    }

    public static BuffData GetBuffData(string buffId)
    {
        foreach (var data in GetBuffDatas())
        {
            if (data.buffId == buffId)
                return data;
        }

        // An unknown id throws instead of returning null, so callers must pass ids that exist in
        // one of the lists.
        throw new Exception("Can't Find " + buffId);
    }

    public static List<string> GetBuffIds()
    {
        return GetBuffDatas().Select(d => d.buffId).ToList();
    }

    public static List<string> GetSkinBuffIds()
    {
        // Only the skin list is read here, unlike GetBuffIds.
        return instance.skinBuffs.Select(d => d.buffId).ToList();
    }
}
