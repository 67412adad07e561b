using UnityEngine;

/// <summary>
/// "LevelDrawer", the level designer's scene: a camera, the LevelDrawer with its cursor, prefab
/// grids (hotkeys Q, W per layer) and a platform set to paint into (parent: its "Nears", whose
/// siblings the back-quote key cycles), plus the dev objects whose inspector buttons a designer
/// presses: "TestBullet" (Look / LookReverse) and "ChampionAnimator2 Preview".
/// </summary>
public static class LevelDrawerScene
{
    public static void Create()
    {
        var cam = Build.Root("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>().orthographicSize = 6f;

        // The set being drawn: floor, and the layer holders LevelDrawer paints under.
        var level = Build.Root("Level");
        var set = Build.Child(level, "Platform Set drawing");
        Prefabs.SetRoot<PlatformSet>(set, 20f);
        var nears = Build.Child(set, "Nears");
        Build.Child(nears, "Fars");
        Build.Child(set, "Objects");
        Build.Child(set, "Spawners");

        var drawerGo = Build.Root("LevelDrawer");
        var cursor = Prefabs.Look(Build.Child(drawerGo, "Cursor"), "Sprites/MapObjects/oj_cursor");
        var near = new GameObject[8, 3];
        var far = new GameObject[8, 3];
        var obj = new GameObject[8, 3];
        var spawner = new GameObject[8, 3];
        var keys = new KeyCode[8, 3];
        keys[0, 0] = KeyCode.Q;
        keys[1, 0] = KeyCode.W;
        near[0, 0] = Tile("Tile Ground", "Sprites/MapObjects/oj_tile_ground", true);
        near[1, 0] = Tile("Tile Ground Edge", "Sprites/MapObjects/oj_tile_ground_edge", true);
        far[0, 0] = Tile("Tile Far", "Sprites/MapObjects/oj_tile_far", false);
        far[1, 0] = Tile("Tile Far Dark", "Sprites/MapObjects/oj_tile_far_dark", false);
        obj[0, 0] = Tile("Rock", "Sprites/MapObjects/oj_rock", false);
        obj[1, 0] = Tile("Tree", "Sprites/MapObjects/oj_tree", false);
        spawner[0, 0] = SpawnerPrefab("meleeminion");
        spawner[1, 0] = SpawnerPrefab("mageminion");

        var drawer = drawerGo.AddComponent<LevelDrawer>();
        drawer.With("use", true).With("cursor", cursor).With("camSpeed", 5f).With("tileWidth", 1.28f)
              .With("nearPrefabs", near).With("farPrefabs", far).With("objectPrefabs", obj).With("spawnerPrefabs", spawner)
              .With("keys", keys).With("currentPrefab", near[0, 0]).With("parent", nears.transform);

        // Dev objects with inspector buttons.
        var test = Build.Root("TestBullet");
        test.transform.position = new Vector3(-3, 2, 0);
        var target = Build.Child(test, "Target");
        target.transform.localPosition = new Vector3(4, 1, 0);
        test.AddComponent<TestBullet>().With("param", Vector3.up).With("target", target.transform);

        var preview = Build.Root("ChampionAnimator2 Preview");
        preview.AddComponent<Animator>();
        var leg = Prefabs.AnimatorChild(preview, "Leg", "Sprites/Champions/ch_masteryi_normal_leg");
        var body = Prefabs.AnimatorChild(preview, "Body", "Sprites/Champions/ch_masteryi_normal_body");
        preview.AddComponent<ChampionAnimator2>().With("leg", leg).With("body", body);

        foreach (var r in new[] { cam, level, drawerGo, test, preview }) Engine.Wire(r);
        foreach (var r in new[] { cam, level, drawerGo, test, preview }) r.SetActive(true);
    }

    /// <summary>A paintable piece: a sprite, solid on the Ground layer for near tiles.</summary>
    static GameObject Tile(string name, string sprite, bool solid)
    {
        var go = Engine.NewPrefab(name);
        Prefabs.Look(go, sprite);
        if (solid)
        {
            go.layer = Prefabs.Layer("Ground");
            go.tag = "Ground";
            Prefabs.Box(go, 1.28f, 1.28f, 0, 0, false);
        }
        return go;
    }

    static GameObject SpawnerPrefab(string monsterId)
    {
        var holder = Engine.NewPrefab("Spawner holder");
        var s = Prefabs.MonsterSpawnerAt(holder, monsterId, 0, 0);
        return s.gameObject;
    }
}
