using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds every prefab the game loads (every Resources path it uses) and registers it with
/// Resources. Like the scenes, prefabs are not files: this code makes them, parked under the
/// engine's hidden asset root, with only the fields the game's code reads.
/// </summary>
public static partial class Prefabs
{
    /// <summary>Bullet and other helper prefabs by name, for the scene builders.</summary>
    public static readonly Dictionary<string, GameObject> all = new Dictionary<string, GameObject>();

    public static void RegisterAll()
    {
        // Prefabs live under the engine's asset root, which survives Engine.Reset: build them once.
        if (all.TryGetValue("Jinx", out var jinx) && jinx != null) return;
        all.Clear();
        Effects();
        Items();
        Bullets();
        Champions();
        Monsters();
        JungleMonsters();
        PlatformSets();
        QuestUI();
        ToastUI();
    }

    /// <summary>A registered prefab's component (throws when the prefab is missing).</summary>
    public static T Get<T>(string path) where T : Object
    {
        var asset = Resources.Load<T>(path);
        if (asset == null) throw new System.Exception("No prefab at " + path);
        return asset;
    }

    // ---------------------------------------------------------------- shared parts

    internal static int Layer(string name) => LayerMask.NameToLayer(name);

    /// <summary>Wires the rest of the prefab, registers it under path and remembers it by name.</summary>
    static void Register(string path, GameObject root)
    {
        Engine.Wire(root);
        Resources.Register(path, root);
        all[root.name] = root;
    }

    internal static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, bool active = true)
    {
        var go = Build.Child(parent, name, active);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    internal static Sprite Sprite(string path) => Resources.Load<Sprite>(path);
    internal static AudioClip Clip(string name) => Resources.Load<AudioClip>("Sounds/" + name);

    internal static SpriteRenderer Look(GameObject go, string sprite)
    {
        var sr = go.GetComponent<SpriteRenderer>() ?? go.AddComponent<SpriteRenderer>();
        sr.sprite = Sprite(sprite);
        return sr;
    }

    internal static BoxCollider2D Box(GameObject go, float w, float h, float ox, float oy, bool trigger)
    {
        var c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.offset = new Vector2(ox, oy);
        c.isTrigger = trigger;
        return c;
    }

    internal static CircleCollider2D Circle(GameObject go, float r, bool trigger)
    {
        var c = go.AddComponent<CircleCollider2D>();
        c.radius = r;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>A solid block on the Ground layer whose top edge is at y = top, from x0 to x1 (local).</summary>
    internal static GameObject Ground(GameObject parent, string name, float x0, float x1, float top, float depth = 2f)
    {
        var go = Child(parent, name, (x0 + x1) / 2, top - depth / 2);
        go.layer = Layer("Ground");
        go.tag = "Ground";
        Look(go, "Sprites/MapObjects/oj_ground");
        Box(go, x1 - x0, depth, 0, 0, false);
        return go;
    }

    /// <summary>A wall on the Ground layer centred at x, from y0 to y1 (local).</summary>
    internal static GameObject Wall(GameObject parent, string name, float x, float y0, float y1, bool active = true)
    {
        var go = Child(parent, name, x, (y0 + y1) / 2, active);
        go.layer = Layer("Ground");
        go.tag = "Ground";
        Look(go, "Sprites/MapObjects/oj_wall");
        Box(go, 1f, y1 - y0, 0, 0, false);
        return go;
    }

    static readonly float[] tierScale = { 1f, 1.5f, 2.2f, 3f, 4f, 5.5f, 7f };

    /// <summary>One Status per playable tier (Bronze..Challenger), scaled from the Bronze values.</summary>
    internal static List<Status> Tiers(int hp, float speed, float damage)
    {
        var list = new List<Status>();
        foreach (var s in tierScale)
            list.Add(new Status { maxHp = (int)(hp * s), speed = speed * (1 + (s - 1) * 0.1f), damage = damage * s });
        return list;
    }

    internal static Status Stat(int hp, float speed, float damage) => new Status { maxHp = hp, speed = speed, damage = damage };

    internal static Skill.SkillStatus SS(float cooltime, float chargePerHit = 1f, float preDelay = 0, float delay = 0, float afterDelay = 0) =>
        new Skill.SkillStatus { cooltime = cooltime, chargePerHit = chargePerHit, preDelay = preDelay, delay = delay, afterDelay = afterDelay };

    /// <summary>A child carrying skill T with its timing, targets and damage multiplier.</summary>
    internal static T Skill<T>(GameObject parent, string name, Skill.SkillStatus status, TargetTags tags, float damage = 1f,
        float x = 0, float y = 0) where T : Skill
    {
        var s = Child(parent, name, x, y).AddComponent<T>();
        s.With("status", status).With("targetTags", tags).With("damage", damage);
        return s;
    }

    /// <summary>
    /// A shooter under parent firing prefab from src toward front (local points; front is one unit
    /// ahead, so a turned owner shoots the other way).
    /// </summary>
    internal static Shooter Shooter(GameObject parent, string name, Bullet prefab, float speed, float duration,
        float srcX, float srcY, Dictionary<string, Bullet> skins = null)
    {
        var go = Child(parent, name);
        var src = Child(go, "src", srcX, srcY);
        var front = Child(go, "front", srcX + 1f, srcY);
        var s = go.AddComponent<Shooter>();
        s.bulletPrefab = prefab;
        s.shootingSpeed = speed;
        s.With("src", src.transform).With("front", front.transform).With("duration", duration)
         .With("shootSound", Clip("shoot"));
        if (skins != null) s.With("useSkin", true).With("bulletSkins", skins);
        return s;
    }

    /// <summary>An area box under parent (centre at x, y local).</summary>
    internal static Skill_AreaHit_Box AreaBox(GameObject parent, string name, float x, float y, float w, float h)
    {
        var a = Child(parent, name, x, y).AddComponent<Skill_AreaHit_Box>();
        a.With("size", new Vector2(w, h));
        return a;
    }

    /// <summary>A child with an Animator and a sprite, for animator-typed fields.</summary>
    internal static Animator AnimatorChild(GameObject parent, string name, string sprite)
    {
        var go = Child(parent, name);
        Look(go, sprite);
        return go.AddComponent<Animator>();
    }
}
