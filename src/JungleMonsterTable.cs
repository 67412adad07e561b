/*
 * Holds jungle monster prefabs and, for each tier, a list of buff ids with rates used to draw a
 * random buff. Prefabs are looked up by id on the shared instance. An inspector preview tracks the
 * monster chosen by name and is refreshed both on edits and from Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

public class JungleMonsterTable : SingletonScriptableObject<JungleMonsterTable>
{
    [Serializable]
    public struct BuffDataKV
    {
        public string buffId;

        [Range(0,1)]
        public float rate;
    }

    [Serializable]
    public struct TierBuffDataKV
    {
        [TableColumnWidth(100)]
        public Tier tier;

        [TableList]
        public BuffDataKV[] buffs;
    }

    [Header("Buff")]
    [FoldoutGroup("Buff")]
    [TableList]
    [SerializeField]
    private TierBuffDataKV[] buffDatas;

    [AssetList(Path = "Prefabs/Jungle Monsters")]
    [OnValueChanged("UpdateSelectedMonster")]
    [SerializeField]
    private List<JungleMonster> monsterPrefabs;

    [ValueDropdown("GetIds")]
    [OnValueChanged("UpdateSelectedMonster")]
    [SerializeField]
    private string selectedMonsterName;

    [InlineEditor(InlineEditorModes.FullEditor)]
    [ShowInInspector]
    private JungleMonster selectedMonster;

    protected override void Update()
    {
        UpdateSelectedMonster();
    }

    private void UpdateSelectedMonster()
    {
        try
        {
            // There is no break, so with duplicate ids the last match is kept; with no match,
            // selectedMonster keeps its previous value.
            foreach (var monster in monsterPrefabs)
            {
                if (monster.id == selectedMonsterName)
                    selectedMonster = monster;
            }

            if (selectedMonster == null)
                return;
        }
        catch (Exception e)
        {
            // Errors such as a null prefab list are only logged, and the preview stays as it was.
            Debug.Log(e);
        }
    }

    public static List<string> GetIds()
    {
        return instance.monsterPrefabs.Select(monster=>monster.id).ToList();
    }

    public static JungleMonster GetPrefab(string monsterName)
    {
        foreach (var monster in instance.monsterPrefabs)
        {
            if (monster.id == monsterName)
                return monster;
        }

        throw new Exception("Don't Exist Monster Prefab : " + monsterName);
    }

    public static Buff GetRandomBuff(Tier tier)
    {
        float totalRate = 0;
        var randomRate = UnityEngine.Random.Range(0f, 1f);
        // Single throws unless exactly one entry exists for the tier.
        var tierBuffData = instance.buffDatas.Where(t =>t.tier==tier).Single();

        // Rates are added in order until the running total reaches the drawn value. With rates
        // 0.3, 0.5 and 0.2 and a draw of 0.6, the total goes to 0.3 and then 0.8, so the second
        // buff is returned. If a pass ends short of the draw, another pass starts with the total
        // still growing.
        while (true)
        {
            foreach (var buff in tierBuffData.buffs)
            {
                totalRate += buff.rate;
                if (totalRate < randomRate)
                    continue;

                return new Buff(buff.buffId);
            }
        }
    }
}
