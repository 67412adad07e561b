using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// All player-facing strings: language name, then key, then text. Languages keep the data's order;
/// the first one is the default.
/// </summary>
public class TranslationTable : SingletonScriptableObject<TranslationTable>
{
    [SerializeField]
    Dictionary<string, Dictionary<string, string>> languages;

    public static List<string> GetLanguages()
    {
        return instance.languages.Keys.ToList();
    }

    public static bool TryGetText(string language, string key, out string text)
    {
        text = null;
        Dictionary<string, string> texts;
        if (key == null || language == null || !instance.languages.TryGetValue(language, out texts))
        {
            return false;
        }
        return texts.TryGetValue(key, out text);
    }
}
