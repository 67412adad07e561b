/*
 * Builds the two champion prefabs, Jinx and MasterYi, each from a shared root with body and hit
 * box, one child per skin with its animator, and skill children A, B and U, then registers them
 * under Prefabs/Champions. Field values are set by name through With. Bullets are read from the
 * table that Bullets fills, so Bullets must run before Champions or the lookups throw.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The two champions: body (Rigidbody2D, solid box, HitableBody on "Hitable Champion", tag
/// "Champion"), skills A, B, U, one animator per skin, and the per-skin bullets and effects.
/// </summary>
public static partial class Prefabs
{
    /// <summary>
    /// Skin ids; each becomes a "Skin &lt;id&gt;" child and a key of the champion's skins
    /// dictionary, and "normal" must be among them because every champion starts with
    /// selectedSkinId "normal".
    /// </summary>
    static readonly string[] jinxSkins = { "normal", "firecracker", "mafia" };
    static readonly string[] masterYiSkins = { "normal", "project" };

    static void Champions()
    {
        Jinx();
        MasterYi();
    }

    /// <summary>The champion's root: physics body and hit box, feet at the pivot.</summary>
    static T ChampionRoot<T>(string name, string id, Status status) where T : Champion
    {
        var root = Engine.NewPrefab(name);
        root.tag = "Champion";
        root.layer = Layer("Hitable Champion");
        root.AddComponent<Rigidbody2D>().freezeRotation = true;
        // The box's y offset is half its 1.4 height, so the box's bottom sits at the pivot.
        Box(root, 0.8f, 1.4f, 0f, 0.7f, false);
        root.AddComponent<HitableBody>();
        var c = root.AddComponent<T>();
        // Stat's arguments are hp, speed and damage, as Monster passes them from a Status.
        c.With("m_id", id).With("m_status", status).With("jumpPower", 10f).With("selectedSkinId", "normal");
        return c;
    }

    static void Jinx()
    {
        // Jinx starts with 200 hp, speed 5 and damage 10.
        var jinx = ChampionRoot<Jinx>("Jinx", "jinx", Stat(200, 5f, 10f));
        var root = jinx.gameObject;

        // Skins: a plain champion animator each.
        var skins = new Dictionary<string, CharacterAnimator>();
        foreach (var skin in jinxSkins)
        {
            var go = Child(root, "Skin " + skin);
            go.AddComponent<Animator>();
            Look(Child(go, "Body", 0, 0.7f), "Sprites/Champions/ch_jinx_" + skin);
            // The animator is keyed by skin id, the same key selectedSkinId names.
            skins[skin] = go.AddComponent<ChampionAnimator>();
        }
        jinx.With("skins", skins);

        // A: quick shots; B: a piercing rocket after holding A; U: the mega rocket the camera rides.
        var aBullets = new Dictionary<string, Bullet>
        {
            { "normal", BulletOf("Jinx Bullet") },
            { "firecracker", BulletOf("Jinx Bullet firecracker") },
            { "mafia", BulletOf("Jinx Bullet mafia") },
        };
        // Skill A's shooter starts with the normal bullet and also carries the per-skin table.
        var a = Skill<Skill_JX_A>(root, "Skill A", SS(0.3f, 0f), TargetTags.Monster | TargetTags.Ground, 1f);
        a.With("shooter", Shooter(a.gameObject, "Shooter", aBullets["normal"], 16f, 0.6f, 0.6f, 0.8f, aBullets));

        var bBullets = new Dictionary<string, Bullet>();
        // B and U use one bullet for every skin, yet their tables still need an entry per skin id.
        foreach (var skin in jinxSkins) bBullets[skin] = BulletOf("Jinx Rocket");
        var b = Skill<Skill_Shoot>(root, "Skill B", SS(6f, 1f), TargetTags.Monster, 3f);
        b.With("shooter", Shooter(b.gameObject, "Shooter", bBullets["normal"], 18f, 0.8f, 0.6f, 0.8f, bBullets));

        var uBullets = new Dictionary<string, Bullet>();
        foreach (var skin in jinxSkins) uBullets[skin] = BulletOf("Jinx Mega Rocket");
        var u = Skill<Skill_JX_U>(root, "Skill U", SS(25f, 1f), TargetTags.Monster, 10f);
        u.With("shooter", Shooter(u.gameObject, "Shooter", uBullets["normal"], 12f, 2.5f, 0.6f, 0.9f, uBullets))
         .With("smoothConvertingTime", 0.5f).With("loopSound", Clip("jx_u_loop"));

        jinx.With("m_skillA", a).With("m_skillB", b).With("m_skillU", u)
            .With("ultimateAnimator", AnimatorChild(root, "Ultimate Effect", "Sprites/Effects/ef_ultimate"));
        Register("Prefabs/Champions/Jinx", root);
    }

    static void MasterYi()
    {
        var yi = ChampionRoot<MasterYi>("MasterYi", "masteryi", Stat(250, 5.5f, 12f));
        var root = yi.gameObject;

        // Skins: legs and body animated apart (ChampionAnimator2).
        var skins = new Dictionary<string, CharacterAnimator>();
        foreach (var skin in masterYiSkins)
        {
            var go = Child(root, "Skin " + skin);
            go.AddComponent<Animator>();
            var leg = AnimatorChild(go, "Leg", "Sprites/Champions/ch_masteryi_" + skin + "_leg");
            var body = AnimatorChild(go, "Body", "Sprites/Champions/ch_masteryi_" + skin + "_body");
            // Leg at 0.35 and body at 1.0 above the skin's origin, each with its own animator.
            leg.transform.localPosition = new Vector3(0, 0.35f);
            body.transform.localPosition = new Vector3(0, 1f);
            skins[skin] = go.AddComponent<ChampionAnimator2>().With("leg", leg).With("body", body);
        }
        yi.With("skins", skins);

        // A: a sword swing in front; B: dashes through up to three foes; U: the frenzy.
        var a = Skill<Skill_KnockBack>(root, "Skill A", SS(0.3f, 0f), TargetTags.Monster, 1f);
        a.With("force", new Vector2(0, 60f)).With("area", AreaBox(a.gameObject, "Area", 1f, 0.7f, 2f, 1.6f));

        var b = Skill<Skill_MY_B>(root, "Skill B", SS(6f, 1f), TargetTags.Monster, 3f, 0, 0.7f);
        var skid = Child(b.gameObject, "Skid", 0, 0, false).AddComponent<TrailRenderer>();
        skid.time = 0.3f;
        b.With("skid", skid).With("targetCount", 3).With("range", 7f).With("interval", 0.15f)
         .With("body", Child(b.gameObject, "Dash Body", 0, 0, false));
        // Build.Get reads back the Dash Body child just stored in "body" so that object gets its
        // sprite.
        Look(Build.Get<GameObject>(b, "body"), "Sprites/Champions/ch_masteryi_dash");

        var u = Skill<Skill_MY_U>(root, "Skill U", SS(25f, 1f), TargetTags.Monster, 1.5f);
        u.With("area", AreaBox(u.gameObject, "Area", 1f, 0.8f, 5f, 2.5f))
         .With("attackSounds", new[] { Clip("my_u_attack_1"), Clip("my_u_attack_2") })
         .With("during", 10f).With("animatorSpeed", 3f).With("attackInterval", 0.3f);

        // swordEffectId needs a key for each entry of masterYiSkins.
        yi.With("m_skillA", a).With("m_skillB", b).With("m_skillU", u)
          .With("ultimateAnimator", AnimatorChild(root, "Ultimate Effect", "Sprites/Effects/ef_ultimate"))
          .With("swordEffect", Child(root, "Sword Effect", 0.9f, 0.8f).transform)
          .With("effectAngle", new Vector3(0, 0, 30))
          .With("swordEffectId", new Dictionary<string, string> { { "normal", "my_sword" }, { "project", "my_sword_project" } });
        Register("Prefabs/Champions/MasterYi", root);
    }
}
