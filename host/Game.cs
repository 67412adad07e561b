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
        Engine.Reset(dataFolder);
        Prefabs.RegisterAll();
        LobbyScenes.Register();
        StageScenes.Register();
        SceneManager.LoadScene("TitleScene");
        // The load happens at the end of the first frame; the title's Start runs in the second.
        Engine.Step();
        Engine.Step();
    }
}
