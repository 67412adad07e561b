using UnityEngine;

/// <summary>
/// "Stage_event_my_1" (quest 109, Master Yi): a Stage_event_my_1 over two placed sets with the
/// monsters it lists; killing every one clears the stage. Event stages give no revival.
/// </summary>
public static class StageEventScene
{
    public static void Create()
    {
        var root = Build.Root("Stage");
        var stage = root.AddComponent<Stage_event_my_1>();
        stage.With("m_stageId", "event_my_1");
        var rig = new StageSceneRig(stage);
        rig.Camera();
        rig.Services();
        rig.Background();

        var first = StageScenes.PlacedSet(root, "Platform Set event 1", 0f, 24f);
        var second = StageScenes.PlacedSet(root, "Platform Set event 2", 24f, 24f);
        Prefabs.Wall(Build.Obj(second.GetComponent<PlatformSet>(), "platforms"), "Wall End", 24.5f, 0, 14f);

        var monsters = new Monster[]
        {
            StageScenes.PlacedMonster(first, "MeleeMinion", 10f),
            StageScenes.PlacedMonster(first, "MeleeMinion", 14f),
            StageScenes.PlacedMonster(first, "MageMinion", 20f),
            StageScenes.PlacedMonster(second, "MeleeMinion", 4f),
            StageScenes.PlacedMonster(second, "SiegeMinion", 12f),
            StageScenes.PlacedMonster(second, "MiniRaptor", 18f),
        };
        stage.With("monsters", monsters);

        rig.Hud(withStore: false);
        rig.Finish();
    }
}
