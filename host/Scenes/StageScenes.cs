using UnityEngine;

/// <summary>
/// Builders of the stage scenes: "StageScene" (tier runs), the quest stages "Stage_tutorial" and
/// "Stage_event_my_1", and the designer's "LevelDrawer" scene.
/// </summary>
public static class StageScenes
{
    public static void Register()
    {
        Engine.RegisterScene("StageScene", BuildTierStage);
        Engine.RegisterScene("Stage_tutorial", StageTutorialScene.Create);
        Engine.RegisterScene("Stage_event_my_1", StageEventScene.Create);
        Engine.RegisterScene("LevelDrawer", LevelDrawerScene.Create);
    }

    /// <summary>
    /// A tier run: one TierStage (the map comes from TierTable when the StageManager starts), the
    /// HUD with the shop, and the StageManager.
    /// </summary>
    static void BuildTierStage()
    {
        var stage = Build.Root("Stage").AddComponent<TierStage>();
        var rig = new StageSceneRig(stage);
        rig.Camera();
        rig.Services();
        rig.Background();
        rig.Hud(withStore: true);
        rig.Finish();
    }

    /// <summary>
    /// A set laid out in place under a quest stage (quest stages use their own child sets): the
    /// PlatformSet with its floor from x 0 to width.
    /// </summary>
    internal static GameObject PlacedSet(GameObject stage, string name, float x, float width)
    {
        var go = Build.Child(stage, name);
        go.transform.localPosition = new Vector3(x, 0, 0);
        Prefabs.SetRoot<PlatformSet>(go, width);
        return go;
    }

    /// <summary>A monster prefab instance placed in a quest stage (not pooled; its Bronze status).</summary>
    internal static Monster PlacedMonster(GameObject parent, string cls, float x)
    {
        var prefab = Prefabs.Get<Monster>("Prefabs/Monsters/" + cls);
        var m = Object.Instantiate(prefab, parent.transform);
        m.name = cls;
        m.transform.localPosition = new Vector3(x, 0.2f, 0);
        return m;
    }
}
