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
        // A separate object: as a child it would turn with the TestBullet that Look turns.
        var target = Build.Root("TestBullet Target");
        target.transform.position = new Vector3(1, 3, 0);
        test.AddComponent<TestBullet>().With("param", Vector3.up).With("target", target.transform);

        var preview = Build.Root("ChampionAnimator2 Preview");
        preview.AddComponent<Animator>();
        var leg = Prefabs.AnimatorChild(preview, "Leg", "Sprites/Champions/ch_masteryi_normal_leg");
        var body = Prefabs.AnimatorChild(preview, "Body", "Sprites/Champions/ch_masteryi_normal_body");
        preview.AddComponent<ChampionAnimator2>().With("leg", leg).With("body", body);

        // What the editor's inspector would show of the drawer, as texts on the screen.
        var inspector = Build.Root("Inspector");
        inspector.AddComponent<LevelDrawerInspector>().drawer = drawer;

        var roots = new[] { cam, level, drawerGo, test, target, preview, inspector };
        foreach (var r in roots) Engine.Wire(r);
        foreach (var r in roots) r.SetActive(true);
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

/// <summary>
/// The editor's inspector of the LevelDrawer, as screen texts: the layer being drawn, the prefab
/// under the cursor, the parent, the cursor's sorting order and position, what has been placed, and
/// the camera's x. Also the other dev objects' state (TestBullet rotation, preview animators).
/// </summary>
public class LevelDrawerInspector : MonoBehaviour
{
    public LevelDrawer drawer;
    UnityEngine.UI.Text layer, prefab, parent, order, cursor, placed, camera, bullet, animator;

    void Awake()
    {
        UnityEngine.UI.Text Line(string name) => Build.Add<UnityEngine.UI.Text>(gameObject, name);
        layer = Line("Draw Type");
        prefab = Line("Current Prefab");
        parent = Line("Parent");
        order = Line("Cursor Order");
        cursor = Line("Cursor");
        placed = Line("Placed");
        camera = Line("Camera");
        bullet = Line("TestBullet Rotation");
        animator = Line("Preview Animators");
    }

    void LateUpdate()
    {
        if (drawer == null) return;
        var current = Build.Get<GameObject>(drawer, "currentPrefab");
        var p = Build.Get<Transform>(drawer, "parent");
        var c = Build.Get<SpriteRenderer>(drawer, "cursor");
        var stack = Build.Get<System.Collections.Generic.Stack<GameObject>>(drawer, "stack");
        layer.text = "draw type: " + Build.Get<object>(drawer, "drawType");
        prefab.text = "prefab: " + (current != null ? current.name : "-") + " (cursor sprite " + (c.sprite != null ? c.sprite.name : "-") + (c.flipX ? ", flipped" : "") + ")";
        parent.text = "parent: " + (p != null ? p.name : "-");
        order.text = "cursor: " + c.sortingLayerName + " order " + c.sortingOrder;
        cursor.text = c.gameObject.activeSelf ? "cursor at " + Fmt(c.transform.position) : "cursor hidden (hold Space)";
        placed.text = "placed: " + (stack == null || stack.Count == 0 ? "none"
            : string.Join(", ", System.Linq.Enumerable.Select(stack, o => o.name + " " + Fmt(o.transform.position) + " under " + o.transform.parent.name)));
        camera.text = "camera x " + Camera.main.transform.position.x.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        var test = GameObject.Find("TestBullet");
        if (test != null) bullet.text = "TestBullet rotation " + Fmt(test.transform.rotation.eulerAngles);
        var preview = FindObjectOfType<ChampionAnimator2>();
        if (preview != null)
        {
            var leg = Build.Get<Animator>(preview, "leg");
            var body = Build.Get<Animator>(preview, "body");
            animator.text = "leg: " + Describe(leg) + " | body: " + Describe(body);
        }
    }

    static string Fmt(Vector3 v) => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", v.x, v.y);

    static string Describe(Animator a)
    {
        var parts = new System.Collections.Generic.List<string>();
        foreach (var name in new[] { "isIdle", "jump" }) parts.Add(name + "=" + a.GetBool(name));
        if (!string.IsNullOrEmpty(a.lastPlayed)) parts.Add("last " + a.lastPlayed);
        return string.Join(" ", parts);
    }
}
