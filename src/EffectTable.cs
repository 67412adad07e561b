/*
 * Resolves an effect name to an option. A named set yields one of its options through Random();
 * otherwise the single effect with that name is returned, and an unknown name throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class EffectOption
{
    public string name;
    public float interval = 0.05f;
}

public class EffectTable : SingletonScriptableObject<EffectTable>
{
    [TableList]
    [SerializeField]
    private List<EffectOption> effects;

    [SerializeField]
    private Dictionary<string, List<EffectOption>> effectSets;

    public static EffectOption GetEffect(string effectName)
    {
        // Sets are checked first, so a set shadows a single effect of the same name.
        if (instance.effectSets.ContainsKey(effectName))
            return instance.effectSets[effectName].Random();

        var result = instance.effects.Where(e => e.name == effectName).SingleOrDefault();
        if (result == null)
            throw new System.Exception("Can't Find " + effectName);
        return result;
    }

    public static List<string> GetEffectNames()
    {
        return GetEffectNames_().ToList();
    }

    private static IEnumerable<string> GetEffectNames_()
    {
        // Set names come before single effect names; a name that is in both lists appears twice.
        foreach (var set in instance.effectSets.Keys)
            yield return set;

        foreach (var effect in instance.effects)
            yield return effect.name;
    }
}
