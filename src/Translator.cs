using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks up text for the current language. The choice is kept in PlayerPrefs; without one, the
/// first language of TranslationTable is used.
/// </summary>
public static class Translator
{
    private const string LANGUAGE = nameof(LANGUAGE);

    public static event Action OnUpdateLangauge;

    public static string language
    {
        get
        {
            var languages = GetLanguages();
            var saved = PlayerPrefs.GetString(LANGUAGE, string.Empty);
            if (languages.Contains(saved))
            {
                return saved;
            }
            return languages.Count == 0 ? string.Empty : languages[0];
        }
    }

    public static List<string> GetLanguages()
    {
        return TranslationTable.GetLanguages();
    }

    public static void SetLangauge(string language)
    {
        if (!GetLanguages().Contains(language))
        {
            Debug.LogError("Can't Find Language " + language);
            return;
        }

        PlayerPrefs.SetString(LANGUAGE, language);
        OnUpdateLangauge?.Invoke();
    }

    /// <summary>
    /// A key without text in the current language comes back as it is.
    /// </summary>
    public static string GetText(string key)
    {
        string text;
        if (TranslationTable.TryGetText(language, key, out text))
        {
            return text;
        }
        return key;
    }
}
