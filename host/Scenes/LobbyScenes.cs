using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builders of the title screen and the lobby ("StoreScene"), standing in for their scene files.
/// </summary>
public static class LobbyScenes
{
    /// <summary>FileManager's save format version: ConvertData upgrades saves from 1 to 5.</summary>
    public const int SaveVersion = 5;
    /// <summary>FileManager's save password (a serialized field of the scene in the game).</summary>
    public const string SavePassword = "moba-runner-save";
    /// <summary>UpdateRecord's version: the lobby's update notice shows once per version.</summary>
    public const string UpdateVersion = "1.2";
    /// <summary>Player's ad cooldowns in minutes (serialized fields of the game's Player object).</summary>
    public static int AdGemCooltime = 30, AdGoldCooltime = 10;

    public static void Register()
    {
        Engine.RegisterScene("TitleScene", BuildTitle);
        Engine.RegisterScene("StoreScene", StoreSceneBuilder.BuildScene);
    }

    /// <summary>
    /// The persistent objects whose serialized settings matter, made once (they outlive scene
    /// loads): FileManager (save version, encryption, password) and Player (ad cooldowns).
    /// </summary>
    public static void Persistent()
    {
        if (Object.FindObjectOfType<FileManager>() == null)
        {
            var go = Build.Root("FileManager");
            var fm = go.AddComponent<FileManager>();
            Build.Set(fm, "version", SaveVersion);
            Build.Set(fm, "useEncrypt", true);
            Build.Set(fm, "pw", SavePassword);
            go.SetActive(true);
        }
        if (Object.FindObjectOfType<Player>() == null)
        {
            // Player sets itself up (loads or creates the profile) when it wakes.
            var go = Build.Root("Player");
            var player = go.AddComponent<Player>();
            Build.Set(player, "adGemCooltime", AdGemCooltime);
            Build.Set(player, "adGoldCooltime", AdGoldCooltime);
            go.SetActive(true);
        }
    }

    public static Camera Camera()
    {
        var go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        var cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        return cam;
    }

    /// <summary>
    /// Gives every floating dialog of the hierarchy its accept/reject buttons (messages and
    /// panels a close button) and starts them hidden, as saved in a scene.
    /// </summary>
    public static void FloatingButtons(GameObject root)
    {
        foreach (var ui in root.GetComponentsInChildren<FloatingUI>(true))
        {
            var go = ui.gameObject;
            Build.Set(ui, "useBackButtonClose", true);
            if (ui is FloatingDialog)
            {
                Build.Bind(Build.TrLabel(go, "btn_accept", "ui_ok"), ui, nameof(FloatingDialog.Accept));
                Build.Bind(Build.TrLabel(go, "btn_reject", "ui_cancel"), ui, nameof(FloatingDialog.Reject));
            }
            else
                Build.Bind(Build.TrLabel(go, "btn_close", "ui_close"), ui, nameof(FloatingUI.Close));
            go.SetActive(false);
        }
    }

    static void BuildTitle()
    {
        Persistent();
        Camera();
        var root = Build.Root("Title");
        var title = root.AddComponent<TitleScene>();
        var press = Build.MakeObject(title, "pressAnyKey", root);
        Build.Bind(Build.Tr(press, "ui_press_any_key"), title, nameof(TitleScene.Play));

        var loading = Build.Tr(Build.MakeObject(title, "loading", root, false), "ui_loading");
        Build.Make<Slider>(title, "progressBar", loading);

        var message = Build.Make<FloatingMessage>(title, "message", root);
        Build.Tr(Build.Make<Text>(message, "messageText", message.gameObject).gameObject, "ui_permission");

        Build.Wire(root);
        FloatingButtons(root);
        Build.Activate(root);
    }
}
