/*
 * Keeps the champion prefabs plus shared magnet, combo and charge animator templates, and serves
 * them through static calls on the shared instance. Prefabs are found by id with a linear search,
 * and the templates are cloned on each request. The remaining fields form an inspector preview of
 * one champion and its three skills, refreshed when the name or the prefab list is edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

public class ChampionTable : SingletonScriptableObject<ChampionTable>
{
    [AssetList(Path = "Prefabs/Champions")]
    [OnValueChanged("UpdateSelectedChampion")]
    [SerializeField]
    private List<Champion> championPrefabs;

    [InlineEditor(InlineEditorModes.FullEditor)]
    [SerializeField]
    private Magnet magnet;

    [InlineEditor(InlineEditorModes.FullEditor)]
    [SerializeField]
    private Combo combo;

    [InlineEditor(InlineEditorModes.FullEditor)]
    [SerializeField]
    private Animator chargeAnimator;

    [ValueDropdown("GetIds")]
    [OnValueChanged("UpdateSelectedChampion")]
    [SerializeField]
    private string selectedChampionName;

    /// <summary>
    /// These preview fields are shown in the inspector but have no SerializeField, so only
    /// UpdateSelectedChampion fills them.
    /// </summary>
    [ShowInInspector]
    [InlineEditor(InlineEditorModes.FullEditor)]
    [TabGroup("Champion")]
    private Champion selectedChampion;

    [ShowInInspector]
    [InlineEditor(InlineEditorModes.FullEditor)]
    [TabGroup("Skill A")]
    private Skill selectedChampionSKillA;

    [ShowInInspector]
    [InlineEditor(InlineEditorModes.FullEditor)]
    [TabGroup("Skill B")]
    private Skill selectedChampionSKillB;

    [ShowInInspector]
    [InlineEditor(InlineEditorModes.FullEditor)]
    [TabGroup("Skill C")]
    private Skill selectedChampionSKillU;

    public static List<string> GetIds()
    {
        return instance.championPrefabs.Select(champion => champion.id).ToList();
    }

    public static Champion GetPrefab(string championId)
    {
        foreach (var champion in instance.championPrefabs)
        {
            if (champion.id == championId)
                return champion;
        }

        throw new Exception("Can't Find " + championId);
    }

    /// <summary>
    /// Instantiate makes a new copy on each call; the caller owns it, and the stored template is
    /// left untouched.
    /// </summary>
    public static Magnet GetMagnetInstance()
    {
        return Instantiate(instance.magnet);
    }

    public static Combo GetComboInstance()
    {
        return Instantiate(instance.combo);
    }

    public static Animator GetChargeAnimatorInstance()
    {
        return Instantiate(instance.chargeAnimator);
    }

    /// <summary>
    /// Left empty, so the preview is refreshed only by the OnValueChanged hooks.
    /// </summary>
    protected override void Update()
    {
    }

    private void UpdateSelectedChampion()
    {
        // SingleOrDefault throws if two prefabs share the selected id; no match gives null.
        selectedChampion = championPrefabs.Where(champion => champion.id == selectedChampionName).SingleOrDefault();
        // When nothing matches, the skill fields keep whatever the last selection left in them.
        if (selectedChampion == null)
            return;

        selectedChampionSKillA = selectedChampion.skillA;
        selectedChampionSKillB = selectedChampion.skill_B;
        // skill_U is shown under the tab labelled Skill C.
        selectedChampionSKillU = selectedChampion.skill_U;
    }
}
