using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game the way the player would: fresh engine on a data folder, prefabs and scene
/// builders registered, then the title scene.
/// </summary>
public static class Game
{
    public static void Boot(string dataFolder)
    {
        ClearStaticEvents();
        // A new process starts outside the designer's scene (LevelDrawer sets the flag, nothing clears it).
        typeof(LevelDrawer).GetProperty(nameof(LevelDrawer.isPlaying)).SetValue(null, false);
        Engine.Reset(dataFolder);
        Prefabs.RegisterAll();
        LobbyScenes.Register();
        StageScenes.Register();
        SceneManager.LoadScene("TitleScene");
        // The load happens at the end of the first frame; the title's Start runs in the second.
        Engine.Step();
        Engine.Step();
    }

    /// <summary>
    /// A start is a fresh process: the game's static events (StageManager.OnGameEnd, OnLoadStage,
    /// OnClearStage, OnInitialStart, QuestManager.OnNewQuest, Translator.OnUpdateLangauge) drop the
    /// handlers of an earlier start's profile and quests, which would otherwise still credit runs
    /// and save into this start's data folder.
    /// </summary>
    static void ClearStaticEvents()
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (var type in typeof(Player).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters) continue;
            foreach (var e in type.GetEvents(statics))
                type.GetField(e.Name, statics)?.SetValue(null, null);
        }
    }
}
