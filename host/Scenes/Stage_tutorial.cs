using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "Stage_tutorial" (quest 102): a TutorialStage over two placed sets. Walking onto the
/// ArriveStageEvent at x 12 starts the "attack" step; the mage, melee and siege minions wait hidden
/// on the second set; the attack and ultimate pad buttons start hidden; the speech box is a
/// TransText; the SpeechDialog plays the scripts.
/// </summary>
public static class StageTutorialScene
{
    public static void Create()
    {
        var root = Build.Root("Stage");
        var stage = root.AddComponent<TutorialStage>();
        stage.With("m_stageId", "tutorial");
        var rig = new StageSceneRig(stage);
        rig.Camera();
        rig.Services();
        rig.Background();

        StageScenes.PlacedSet(root, "Platform Set tutorial 1", 0f, 16f);
        var arena = StageScenes.PlacedSet(root, "Platform Set tutorial 2", 16f, 30f);
        Prefabs.Wall(Build.Obj(arena.GetComponent<PlatformSet>(), "platforms"), "Wall End", 30.5f, 0, 14f);

        var trigger = Build.Child(root, "Arrive attack");
        trigger.transform.localPosition = new Vector3(12f, 0, 0);
        Prefabs.Box(trigger, 1f, 8f, 0, 4f, true);
        trigger.AddComponent<ArriveStageEvent>().With("eventId", "attack").With("playOnce", true);

        var mage = StageScenes.PlacedMonster(arena, "MageMinion", 4f);
        var melee = StageScenes.PlacedMonster(arena, "MeleeMinion", 9f);
        var siege = StageScenes.PlacedMonster(arena, "SiegeMinion", 14f);

        rig.Hud(withStore: false);
        var speechBox = Build.Child(rig.hud, "Tutorial Speech");
        speechBox.AddComponent<Text>();
        var trans = speechBox.AddComponent<TransText>().With("id", "speech_stage_tutorial_move");
        Speech(rig.hud);

        rig.attackButton.SetActive(false);
        rig.ultimateButton.SetActive(false);
        stage.With("mage", mage).With("melee", melee).With("siege", siege)
             .With("attackButton", rig.attackButton).With("ultimateButton", rig.ultimateButton)
             .With("speechScript", trans);
        rig.Finish();
    }

    /// <summary>
    /// The speech dialog: a touch area (Image) over a panel with the speaker, the line, "Speech
    /// Next" (tap: finish the line / next line) and "Speech Skip".
    /// </summary>
    internal static SpeechDialog Speech(GameObject hud)
    {
        var go = Build.Child(hud, "SpeechDialog");
        go.AddComponent<Image>();
        var d = go.AddComponent<SpeechDialog>();
        var panel = Build.Child(go, "Speech Panel");
        d.With("left", Build.Add<Image>(panel, "Speaker Left"))
         .With("right", Build.Add<Image>(panel, "Speaker Right"))
         .With("speechPanel", panel)
         .With("nameText", Build.Label(panel, "Speaker Name", ""))
         .With("speechText", Build.Label(panel, "Speech Text", ""))
         .With("textInterval", 0.02f)
         .With("skipButton", Build.Btn(panel, "Speech Skip", d.Skip));
        Build.Btn(panel, "Speech Next", d.Next);
        panel.SetActive(false);
        return d;
    }
}
