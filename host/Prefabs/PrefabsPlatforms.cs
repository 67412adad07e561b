using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine.UI;

/// <summary>
/// Platform sets for tier runs: start, three middles (monster and item spawners, bushes, the shop
/// portal in Set 2), the jungle camp and the boss arena. Ground runs from local x 0 to the set's
/// width with its top at y 0, so consecutive sets (placed width apart) join into one floor.
/// </summary>
public static partial class Prefabs
{
    /// <summary>Widths of the sets.</summary>
    public const float StartWidth = 20f, MiddleWidth = 24f, JungleWidth = 24f, BossWidth = 30f;

    /// <summary>
    /// The set's root: the PlatformSet script, a sprite covering the set (what the camera sees,
    /// so the set gets OnBecameVisible) and the "platforms" holder with the floor.
    /// </summary>
    internal static T SetRoot<T>(GameObject root, float width) where T : PlatformSet
    {
        var sr = root.AddComponent<SpriteRenderer>();
        sr.sprite = new Sprite("bg_" + root.name.ToLower().Replace(' ', '_'))
        {
            bounds = new Bounds(new Vector3(width / 2, 4f, 0), new Vector3(width, 12f, 0)),
        };
        sr.sortingLayerName = "Platform Set";
        var set = root.AddComponent<T>();
        var platforms = Child(root, "Platforms");
        set.With("platforms", platforms.transform);
        Ground(platforms, "Ground", 0, width, 0);
        return set;
    }

    internal static MonsterSpawner MonsterSpawnerAt(GameObject parent, string monsterId, float x, float y = 0.2f)
    {
        var go = Child(parent, "Spawner " + monsterId, x, y);
        Look(go, "Sprites/UI/ui_face_" + monsterId);
        var s = go.AddComponent<MonsterSpawner>();
        s.With("spawnDatas", Set.ListFor(s, "spawnDatas",
            Set.Nested(typeof(MonsterSpawner), "SpawnData", ("spawnRate", 1f), ("monsterName", monsterId))));
        return s;
    }

    internal static ItemSpawner ItemSpawnerAt(GameObject parent, ItemSpawner.Type type, float x, float y)
    {
        var go = Child(parent, type + " Spawner", x, y);
        Look(go, type == ItemSpawner.Type.Coin ? "Sprites/Items/oj_coin" : "Sprites/Items/oj_posion");
        return go.AddComponent<ItemSpawner>().With("type", type);
    }

    internal static Bush BushAt(GameObject parent, float x)
    {
        var go = Child(parent, "Bush", x, 0);
        Look(go, "Sprites/MapObjects/oj_sr_bush");
        Box(go, 1.2f, 1f, 0, 0.5f, true);
        return go.AddComponent<Bush>().With("movingSpeed", 0.2f).With("minAngle", 10f).With("maxAngle", 25f).With("bound", 0.5f);
    }

    /// <summary>A portal: a trigger the champion stands in while its gauge (a Slider) fills.</summary>
    internal static T PortalAt<T>(GameObject parent, string name, float x, float y, float time) where T : Portal
    {
        var go = Child(parent, name, x, y);
        Look(go, "Sprites/MapObjects/oj_portal");
        Box(go, 1.5f, 2f, 0, 1f, true);
        var slider = Build.Add<Slider>(go, name + " Gauge");
        return go.AddComponent<T>().With("guagingTime", time).With("slider", slider);
    }

    static void PlatformSets()
    {
        // Start: a plain stretch with a bush and a few coins.
        var start = Engine.NewPrefab("Platform Set start");
        SetRoot<PlatformSet>(start, StartWidth);
        BushAt(start, 9f);
        for (int i = 0; i < 3; i++) ItemSpawnerAt(start, ItemSpawner.Type.Coin, 12f + i, 1f);
        Register("Prefabs/PlatformSets/Platform Set start", start);

        // Middles: monster and item spawners; Set 2 holds the shop portal.
        var m1 = Engine.NewPrefab("Platform Set 1");
        var s1 = SetRoot<PlatformSet>(m1, MiddleWidth);
        Ground(Build.Obj(s1, "platforms"), "Ledge", 11f, 14f, 2.5f, 0.5f);
        BushAt(m1, 4f);
        MonsterSpawnerAt(m1, "meleeminion", 9f);
        MonsterSpawnerAt(m1, "mageminion", 18f);
        ItemSpawnerAt(m1, ItemSpawner.Type.Coin, 12f, 3.2f);
        ItemSpawnerAt(m1, ItemSpawner.Type.Coin, 13f, 3.2f);
        ItemSpawnerAt(m1, ItemSpawner.Type.Posion, 21f, 1f);
        Register("Prefabs/PlatformSets/Middles/Platform Set 1", m1);

        var m2 = Engine.NewPrefab("Platform Set 2");
        SetRoot<PlatformSet>(m2, MiddleWidth);
        var store = PortalAt<ItemStore>(m2, "Item Store", 5f, 0f, 1f);
        Look(store.gameObject, "Sprites/MapObjects/oj_store");
        MonsterSpawnerAt(m2, "pix", 11f, 3f);
        MonsterSpawnerAt(m2, "siegeminion", 17f);
        for (int i = 0; i < 3; i++) ItemSpawnerAt(m2, ItemSpawner.Type.Coin, 20f + i, 1f);
        Register("Prefabs/PlatformSets/Middles/Platform Set 2", m2);

        var m3 = Engine.NewPrefab("Platform Set 3");
        SetRoot<PlatformSet>(m3, MiddleWidth);
        BushAt(m3, 3f);
        MonsterSpawnerAt(m3, "miniraptor", 8f);
        MonsterSpawnerAt(m3, "sapling", 14f);
        MonsterSpawnerAt(m3, "meleeminion", 19f);
        ItemSpawnerAt(m3, ItemSpawner.Type.Coin, 11f, 1f);
        ItemSpawnerAt(m3, ItemSpawner.Type.Posion, 16f, 1f);
        Register("Prefabs/PlatformSets/Middles/Platform Set 3", m3);

        Jungle();
        Boss();
    }

    /// <summary>
    /// The jungle camp: the goJungle portal on the floor teleports the champion to the white hole
    /// in an arena 40 units up (walled, with the camp monster's spawner); goStage brings it back.
    /// </summary>
    static void Jungle()
    {
        const float arenaY = 40f;
        var root = Engine.NewPrefab("Platform Set jungle");
        var set = SetRoot<JunglePlatformSet>(root, JungleWidth);
        var bounds = root.AddComponent<ProCamera2DNumericBoundaries>();
        bounds.UseNumericBoundaries = false;

        var arena = Child(root, "Arena", 0, arenaY);
        Ground(arena, "Arena Ground", 0, JungleWidth, 0);
        Wall(arena, "Arena Wall Left", -0.5f, 0, 14f);
        Wall(arena, "Arena Wall Right", JungleWidth + 0.5f, 0, 14f);
        var spawner = Child(arena, "Jungle Monster Spawner", 17f, 0.2f);
        Look(spawner, "Sprites/UI/ui_face_grump");
        spawner.AddComponent<JungleMonsterSpawner>().With("monsterId", "grump");

        var camArea = Child(arena, "Cam Area", JungleWidth / 2, 6f);
        Box(camArea, JungleWidth + 2f, 14f, 0, 0, true);

        set.With("camArea", camArea.GetComponent<BoxCollider2D>())
           .With("whiteHole", Child(arena, "White Hole", 4f, 1f).transform)
           .With("camPosY", arenaY)
           .With("goJungle", PortalAt<Portal>(root, "Go Jungle", 12f, 0f, 1.5f))
           .With("goStage", PortalAt<Portal>(arena, "Go Stage", 2f, 0f, 1.5f))
           .With("fadingTime", 0.3f);
        BushAt(root, 5f);
        ItemSpawnerAt(root, ItemSpawner.Type.Coin, 18f, 1f);
        Register("Prefabs/PlatformSets/Platform Set jungle", root);
    }

    /// <summary>
    /// The boss arena: walking past the BossEvent trigger starts the intro; the left wall closes
    /// behind the champion; the Dragon spawner sits at the far end, before the right wall.
    /// </summary>
    static void Boss()
    {
        var root = Engine.NewPrefab("Platform Set boss");
        var set = SetRoot<BossPlatformSet>(root, BossWidth);
        Wall(Build.Obj(set, "platforms"), "Wall Right", BossWidth + 0.5f, 0, 14f);
        var leftWall = Wall(root, "Wall Left", 2f, 0, 14f, active: false);

        var camOption = root.AddComponent<ProCamera2DNumericBoundaries>();
        camOption.enabled = false;

        var camArea = Child(root, "Cam Area", BossWidth / 2, 6f);
        Box(camArea, BossWidth + 2f, 14f, 0, 0, true);

        var trigger = Child(root, "Boss Event", 8f, 0f);
        Box(trigger, 1f, 10f, 0, 5f, true);
        var bossEvent = trigger.AddComponent<BossEvent>()
            .With("zoomValue", 3f).With("zoomDuring", 1f).With("zoomAfterDelay", 1f).With("bossRightMargin", 2f)
            .With("camArea", camArea.GetComponent<BoxCollider2D>()).With("camOption", camOption);

        var spawner = Child(root, "Boss Spawner", 24f, 1f);
        Look(spawner, "Sprites/UI/ui_face_dragon");
        spawner.AddComponent<JungleMonsterSpawner>().With("monsterId", "dragon");

        set.With("bossEvent", bossEvent).With("leftWall", leftWall);
        Register("Prefabs/PlatformSets/Platform Set boss", root);
    }
}
