/*
 * Builds the smaller shared prefabs: the hit effect animator, the three pickups, the champion's
 * magnet, combo and charge helpers, every bullet, and the quest and toast UI. Each is registered
 * under a path beginning with Prefabs/. Bullets also fills the name table that BulletOf reads, and
 * the champion and monster builders call BulletOf, so Bullets must run before them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small prefabs: the effect animator, pickups (Coin, Gem, Posion), the champion's Magnet, Combo
/// and charge Animator, bullets, and the in-stage quest panel and checker.
/// </summary>
public static partial class Prefabs
{
    static void Effects()
    {
        var root = Engine.NewPrefab("Effect Animator");
        var sr = Look(root, "Sprites/Effects/ef_hit");
        var fx = root.AddComponent<EffectAnimator>();
        fx.With("spriteRenderer", sr).With("interval", 0.05f);
        Register("Prefabs/Effect Animator", root);
    }

    static void Items()
    {
        ItemPrefab<Coin>("Coin", "Sprites/Items/oj_coin", "coin_get");
        ItemPrefab<Gem>("Gem", "Sprites/Items/oj_gem", "gem_get");
        var posion = ItemPrefab<Posion>("Posion", "Sprites/Items/oj_posion", "posion_get");
        // The Posion pickup also gets hp 0.3.
        posion.With("hp", 0.3f);

        // The champion's helpers (ChampionTable: magnet, combo, chargeAnimator).
        var magnet = Engine.NewPrefab("Magnet");
        Circle(magnet, 0f, true); // the radius comes from the magnetic upgrade
        magnet.AddComponent<Magnet>().With("force", 10f);
        Register("Prefabs/Magnet", magnet);

        var combo = Engine.NewPrefab("Combo");
        combo.AddComponent<Combo>();
        Register("Prefabs/Combo", combo);

        var charge = Engine.NewPrefab("Charge Animator");
        Look(charge, "Sprites/Effects/ef_charge");
        charge.AddComponent<Animator>();
        Register("Prefabs/Charge Animator", charge);
    }

    /// <summary>A pooled pickup: trigger circle, tag "Item", pickup sound.</summary>
    static T ItemPrefab<T>(string name, string sprite, string sound) where T : Item
    {
        var root = Engine.NewPrefab(name);
        root.tag = "Item";
        Look(root, sprite);
        // The pickup's trigger circle has radius 0.35.
        Circle(root, 0.35f, true);
        var item = root.AddComponent<T>();
        item.With("sound", Clip(sound));
        Register("Prefabs/Items/" + name, root);
        return item;
    }

    /// <summary>
    /// A pooled bullet: a trigger circle on the Attack layer tagged "Projectile", with a kinematic
    /// body so it also meets walls (two bodiless colliders never touch).
    /// </summary>
    static T BulletPrefab<T>(string name, float radius, string hitEffect, bool penetration = false) where T : Bullet
    {
        var root = Engine.NewPrefab(name);
        root.tag = "Projectile";
        root.layer = Layer("Attack");
        root.AddComponent<Rigidbody2D>().isKinematic = true;
        Circle(root, radius, true);
        // The sprite path follows the name, lowercased with spaces as underscores: "Jinx Mega
        // Rocket" loads Sprites/Projectiles/pj_jinx_mega_rocket.
        Look(root, "Sprites/Projectiles/pj_" + name.ToLower().Replace(' ', '_'));
        var b = root.AddComponent<T>();
        // A null hitEffect turns the hit effect off and leaves the name "hit"; every bullet built
        // here passes a name.
        b.With("useHitEffect", hitEffect != null).With("hitEffectName", hitEffect ?? "hit").With("usePenetration", penetration);
        // The bullet is only built here; Add in Bullets registers it and records it in the table.
        return b;
    }

    /// <summary>
    /// Bullets keyed by GameObject name, filled by Bullets and read by BulletOf; an unknown name
    /// throws KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<string, Bullet> bullets = new Dictionary<string, Bullet>();

    internal static Bullet BulletOf(string name) => bullets[name];

    static void Bullets()
    {
        // Emptied first so a repeated build starts from nothing; a name added twice replaces the
        // earlier entry.
        bullets.Clear();
        void Add(Bullet b)
        {
            Register("Prefabs/Bullets/" + b.gameObject.name, b.gameObject);
            bullets[b.gameObject.name] = b;
        }

        // Jinx: basic shot, charged rocket (passes through), ultimate rocket (explodes).
        Add(BulletPrefab<Bullet>("Jinx Bullet", 0.2f, "hit"));
        Add(BulletPrefab<Bullet>("Jinx Bullet firecracker", 0.2f, "hit"));
        Add(BulletPrefab<Bullet>("Jinx Bullet mafia", 0.2f, "hit"));
        Add(BulletPrefab<Bullet_JX_B>("Jinx Rocket", 0.4f, "jx_explosion", penetration: true));

        var u = BulletPrefab<Bullet_JX_U>("Jinx Mega Rocket", 0.5f, "jx_explosion", penetration: true);
        u.With("dustEffectName", "jx_dust").With("dustInterval", 0.1f);
        // The mega rocket carries a Bullet_Explosion child that hits monsters within range 3 for
        // damage 1 and shows the explosion effect.
        var bomb = Child(u.gameObject, "bomb").AddComponent<Bullet_Explosion>();
        bomb.With("targetTags", TargetTags.Monster).With("range", 3f).With("damage", 1f)
            .With("useHitEffect", true).With("hitEffectName", "explosion");
        // The bomb is attached before Add, so the registered prefab already holds it.
        u.With("bomb", bomb);
        Add(u);

        // Monsters and jungle monsters.
        Add(BulletPrefab<Bullet>("Mage Bolt", 0.2f, "hit"));
        Add(BulletPrefab<Bullet>("Siege Ball", 0.3f, "explosion"));
        Add(BulletPrefab<Bullet>("Dragon Fire", 0.3f, "hit"));
        Add(BulletPrefab<Bullet>("Dragon Fire Large", 0.6f, "explosion"));
        Add(BulletPrefab<Bullet>("Dragon Fire Small", 0.2f, "hit"));
        Add(BulletPrefab<Bullet>("Dragon Water", 0.3f, "hit"));
        Add(BulletPrefab<Bullet>("Dragon Water Large", 0.6f, "explosion"));
        Add(BulletPrefab<Bullet>("Dragon Water Small", 0.2f, "hit"));
        Add(BulletPrefab<Bullet>("Grump Rock", 0.4f, "hit"));
        Add(BulletPrefab<Bullet>("Grump Slam", 0.6f, "hit"));
        Add(BulletPrefab<Bullet>("Raptor Claw", 0.5f, "hit"));
    }

    static void QuestUI()
    {
        var panel = Engine.NewPrefab("InGameQuestPanel");
        panel.AddComponent<RectTransform>();
        var p = panel.AddComponent<InGameQuestPanel>();
        p.With("maxText", Build.Add<UnityEngine.UI.Text>(panel, "Quest Condition"))
         .With("minText", Build.Add<UnityEngine.UI.Text>(panel, "Quest Count"));
        Register("Prefabs/InGameQuestPanel", panel);

        var checker = Engine.NewPrefab("InGameQuestChecker");
        checker.AddComponent<RectTransform>();
        checker.AddComponent<InGameQuestChecker>().With("text", Build.Add<UnityEngine.UI.Text>(checker, "Quest Check"));
        Register("Prefabs/InGameQuestChecker", checker);
    }

    static void ToastUI()
    {
        var toast = Engine.NewPrefab("Toast");
        toast.AddComponent<RectTransform>();
        toast.AddComponent<Toast>().With("text", Build.Add<UnityEngine.UI.Text>(toast, "Toast Message"));
        Register("Prefabs/Toast", toast);
    }
}
