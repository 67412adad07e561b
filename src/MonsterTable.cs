/*
 * Holds the regular monster prefabs, looked up by id on the shared instance, and a flash material
 * that is served as is. An inspector preview tracks the monster picked by name and its skillA, and
 * is refreshed on edits and on every Update call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

public class MonsterTable : SingletonScriptableObject<MonsterTable>
{
    [AssetList(Path = "Prefabs/Monsters")]
    [OnValueChanged("UpdateSelectedMonster")]
    [SerializeField]
    private List<Monster> monsterPrefabs;

    [ValueDropdown("GetIds")]
    [OnValueChanged("UpdateSelectedMonster")]
    [SerializeField]
    private string selectedMonsterName;

    [InlineEditor(InlineEditorModes.FullEditor)]
    [ShowInInspector]
    private Monster selectedMonster;

    [InlineEditor(InlineEditorModes.FullEditor)]
    [ShowInInspector]
    private Skill selectedMonsterSkill;

    [SerializeField]
    private Material flashMaterial;

    #region Table

    public static Material GetFlashMaterial()
    {
        return instance.flashMaterial;
    }

    #endregion


    protected override void Update()
    {
        UpdateSelectedMonster();
    }

    private void UpdateSelectedMonster()
    {
        try
        {
            // There is no break, so the last matching id wins; with no match, the previous
            // selection and skill stay.
            foreach (var monster in monsterPrefabs)
            {
                if (monster.id == selectedMonsterName)
                    selectedMonster = monster;
            }

            if (selectedMonster == null)
                return;
            
            // Only the monster's first skill is previewed.
            selectedMonsterSkill = selectedMonster.skillA;
        }
        catch (System.Exception e)
        {
            // Errors such as a null prefab list are only logged.
            Debug.Log(e);
        }
    }

    public static List<string> GetIds()
    {
        return instance.monsterPrefabs.Select(monster => monster.id).ToList();
    }

    /// <summary>
    /// Linear search that returns the first prefab with the id; unknown ids throw.
    /// </summary>
    public static Monster GetPrefab(string monsterName)
    {
        foreach (var monster in instance.monsterPrefabs)
        {
            if (monster.id == monsterName)
                return monster;
        }

        throw new Exception("Don't Exist Monster Prefab : " + monsterName);
    }
}
