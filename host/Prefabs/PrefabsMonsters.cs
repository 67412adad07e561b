/*
 * Builds the field and jungle monster prefabs and registers them under Prefabs/Monsters and
 * Prefabs/Jungle Monsters. MonsterBody gives every monster its tagged, layered body and hit box.
 * Monster<T> adds pooling, the MonsterAnimator look and the first tier's stats; JungleMonster<T>
 * adds stats and a growl clip and leaves the look to each builder, which calls MonsterLook itself.
 * Skills are children made by Skill, with shooters fed from the bullets table, so Bullets must run
 * before Monsters and JungleMonsters.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Field monsters (pooled, "Hitable Object" layer, tag "Monster", one Status per tier) and the
/// jungle monsters (Dragon, Grump, Raptor) with their skills.
/// </summary>
public static partial class Prefabs
{
    /// <summary>A monster's root: body, hit box, and a MonsterAnimator child with its sprite.</summary>
    static GameObject MonsterBody(string name, float w, float h, float gravityScale = 1f)
    {
        var root = Engine.NewPrefab(name);
        root.tag = "Monster";
        root.layer = Layer("Hitable Object");
        var rb = root.AddComponent<Rigidbody2D>();
        rb.freezeRotation = true;
        rb.gravityScale = gravityScale;
        // As for champions, a y offset of half the height puts the box's bottom at the pivot: a
        // height of 1.2 gives offset 0.6.
        Box(root, w, h, 0f, h / 2, false);
        root.AddComponent<HitableBody>();
        return root;
    }

    static MonsterAnimator MonsterLook(GameObject root, string id, float h)
    {
        var go = Child(root, "Animator");
        go.AddComponent<Animator>();
        // The sprite child sits at half the body height, the height of the hit box's centre.
        Look(Child(go, "Sprite", 0, h / 2), "Sprites/Monsters/mo_" + id);
        return go.AddComponent<MonsterAnimator>();
    }

    /// <summary>
    /// cls is the prefab name and, lowercased, the id and sprite name: "MeleeMinion" uses
    /// Sprites/Monsters/mo_meleeminion.
    /// </summary>
    static T Monster<T>(string cls, List<Status> tiers, float sight, float range, float w = 0.8f, float h = 1f,
        float gravityScale = 1f) where T : Monster
    {
        var root = MonsterBody(cls, w, h, gravityScale);
        // Only field monsters get PoolableComponent; JungleMonster adds none.
        root.AddComponent<PoolableComponent>();
        var id = cls.ToLower();
        MonsterLook(root, id, h);
        var m = root.AddComponent<T>();
        // The first tier supplies the starting hp, speed and damage, so tiers must hold at least
        // one Status; the whole list goes to statuses.
        var first = tiers[0];
        m.With("m_id", id).With("m_status", Stat(first.maxHp, first.speed, first.damage)).With("statuses", tiers)
         .With("sightRange", sight).With("attackRange", range).With("deadingTime", 0.5f);
        return m;
    }

    static void Monsters()
    {
        var champion = TargetTags.Champion;

        // MeleeMinion sees at 8 and attacks within 1.3, with the default 0.8 by 1 body.
        var melee = Monster<MeleeMinion>("MeleeMinion", Tiers(30, 2f, 8f), 8f, 1.3f);
        var meleeA = Skill<Skill_KnockBack>(melee.gameObject, "Skill A", SS(1.2f, 1f, 0.3f, 0.2f, 0.3f), champion);
        meleeA.With("force", new Vector2(0, 80f)).With("area", AreaBox(meleeA.gameObject, "Area", 0.7f, 0.6f, 1.4f, 1.2f));
        melee.With("m_skillA", meleeA);
        Register("Prefabs/Monsters/MeleeMinion", melee.gameObject);

        var mage = Monster<MageMinion>("MageMinion", Tiers(20, 1.5f, 10f), 9f, 5f);
        var mageA = Skill<Skill_Shoot>(mage.gameObject, "Skill A", SS(2f, 1f, 0.4f, 0.1f, 0.3f), champion | TargetTags.Ground);
        mageA.With("shooter", Shooter(mageA.gameObject, "Shooter", BulletOf("Mage Bolt"), 7f, 1.2f, 0.4f, 0.6f));
        mage.With("m_skillA", mageA);
        Register("Prefabs/Monsters/MageMinion", mage.gameObject);

        var siege = Monster<SiegeMinion>("SiegeMinion", Tiers(60, 1.2f, 15f), 10f, 6f, 1.2f, 1.2f);
        var siegeA = Skill<Skill_Shoot>(siege.gameObject, "Skill A", SS(2.5f, 1f, 0.5f, 0.2f, 0.3f), champion | TargetTags.Ground);
        siegeA.With("shooter", Shooter(siegeA.gameObject, "Shooter", BulletOf("Siege Ball"), 6f, 1.5f, 0.6f, 0.7f));
        siege.With("m_skillA", siegeA);
        Register("Prefabs/Monsters/SiegeMinion", siege.gameObject);

        // MiniRaptor dashes: A only times the dash, the Skill_Collide body does the hitting.
        var raptor = Monster<MiniRaptor>("MiniRaptor", Tiers(25, 3f, 8f), 8f, 3f);
        var raptorA = Skill<Skill_Null>(raptor.gameObject, "Skill A", SS(2.5f, 1f, 0f, 0.8f, 0f), champion);
        var collide = Child(raptor.gameObject, "Collide", 0, 0, false);
        // A trigger box 1 wide and 0.8 high; it starts inactive, as the false argument to Child
        // gives.
        Box(collide, 1f, 0.8f, 0.2f, 0.4f, true);
        collide.AddComponent<Skill_Collide>().With("targetTags", champion).With("damage", 1f);
        // The Skill_Collide on the Collide child is handed to the raptor directly, beside the
        // timing-only Skill A.
        raptor.With("m_skillA", raptorA).With("collide", collide.GetComponent<Skill_Collide>()).With("attackSpeed", 2f);
        Register("Prefabs/Monsters/MiniRaptor", raptor.gameObject);

        // Pix flies (no gravity) and vanishes after its one strike.
        var pix = Monster<Pix>("Pix", Tiers(10, 3f, 6f), 7f, 0.9f, 0.6f, 0.6f, 0f);
        var pixA = Skill<Skill_KnockBack>(pix.gameObject, "Skill A", SS(1f, 1f), champion);
        pixA.With("force", Vector2.zero).With("area", AreaBox(pixA.gameObject, "Area", 0.3f, 0.3f, 1.2f, 1.2f));
        pix.With("m_skillA", pixA);
        Register("Prefabs/Monsters/Pix", pix.gameObject);

        // Sapling reddens for a second, then bursts (its A's pre-delay), then dies.
        var sapling = Monster<Sapling>("Sapling", Tiers(15, 1f, 20f), 6f, 1.5f);
        var saplingA = Skill<Skill_KnockBack>(sapling.gameObject, "Skill A", SS(3f, 1f, 1f, 0f, 0.1f), champion);
        // The area box is 3 by 3, centred 0.5 up, and knocks the champion up with force 200.
        saplingA.With("force", new Vector2(0, 200f)).With("area", AreaBox(saplingA.gameObject, "Area", 0f, 0.5f, 3f, 3f));
        sapling.With("m_skillA", saplingA)
               .With("sr", sapling.GetComponentInChildren<SpriteRenderer>(true))
               .With("bombSounds", new[] { Clip("sapling_bomb_1"), Clip("sapling_bomb_2") })
               .With("redingTime", 1f);
        Register("Prefabs/Monsters/Sapling", sapling.gameObject);
    }

    // ---------------------------------------------------------------- jungle monsters

    static T JungleMonster<T>(string cls, List<Status> tiers, float w, float h, float gravityScale = 1f) where T : JungleMonster
    {
        // Jungle monsters get neither PoolableComponent nor a look here; each builder below adds
        // its own with MonsterLook.
        var root = MonsterBody(cls, w, h, gravityScale);
        var m = root.AddComponent<T>();
        var first = tiers[0];
        // The growl clip name is "growl_" plus the lowercased class, e.g. growl_dragon.
        m.With("m_id", cls.ToLower()).With("m_status", Stat(first.maxHp, first.speed, first.damage)).With("statuses", tiers)
         .With("deadingTime", 0.5f).With("growlSound", Clip("growl_" + cls.ToLower()));
        return m;
    }

    /// <summary>A Spell_DR_A emitter: its cast animator and a shooter.</summary>
    static Spell_DR_A Spell(GameObject parent, string name, float x, float y, Bullet bullet, float speed)
    {
        var go = Child(parent, name, x, y);
        var anim = go.AddComponent<Animator>();
        Look(go, "Sprites/Effects/ef_dragon_spell");
        // The emitter's shooter is built with 2 and two zeros after the speed.
        return go.AddComponent<Spell_DR_A>().With("animator", anim).With("shooter", Shooter(go, "Shooter", bullet, speed, 2f, 0, 0));
    }

    /// <summary>An inner shot used by Repeat/Multy skills (no cooltime of its own).</summary>
    static Skill_Shoot Shot(GameObject parent, string name, Shooter shooter, TargetTags tags)
    {
        // Its own cooltime is 0, so the outer Repeat or Multy skill sets the timing.
        var s = Skill<Skill_Shoot>(parent, name, SS(0f, 0f), tags);
        s.With("shooter", shooter);
        return s;
    }

    static void JungleMonsters()
    {
        var champion = TargetTags.Champion;

        // Dragon: the boss. Floats (no gravity), stays put, tries its skills by tier.
        var dragon = JungleMonster<Dragon>("Dragon", Tiers(800, 0f, 15f), 3f, 2.5f, 0f);
        var d = dragon.gameObject;
        var look = MonsterLook(d, "dragon", 2.5f);
        // Skin objects keyed "normal" and "water"; skinNames below must map every tier to one of
        // these keys.
        var lookSkins = new Dictionary<string, GameObject>();
        foreach (var skin in new[] { "normal", "water" })
        {
            var s = AnimatorChild(look.gameObject, "Skin " + skin, "Sprites/Monsters/mo_dragon_" + skin);
            lookSkins[skin] = s.gameObject;
        }
        look.With("useSkin", true).With("skins", lookSkins).With("useMove", false);

        // These two shooters serve skills A and D and are also given to the dragon as "small" and
        // "large".
        var small = Shooter(Child(d, "Mouth Small"), "Shooter", BulletOf("Dragon Fire Small"), 9f, 2f, 1.2f, 1.6f);
        var large = Shooter(Child(d, "Mouth Large"), "Shooter", BulletOf("Dragon Fire Large"), 6f, 2.5f, 1.2f, 1.4f);

        var a = Skill<Skill_Shoot>(d, "Skill A", SS(1.5f, 1f, 0.2f, 0.1f, 0.2f), champion);
        a.With("shooter", small);

        var b = Skill<Skill_Dragon_B>(d, "Skill B", SS(6f, 1f, 0f, 5f, 0.5f), champion);
        b.With("top", Spell(b.gameObject, "Spell Top", 1.5f, 2.5f, BulletOf("Dragon Fire"), 8f))
         .With("bottom", Spell(b.gameObject, "Spell Bottom", 1.5f, 0.8f, BulletOf("Dragon Fire"), 8f))
         .With("shortDisatnce", 0.4f).With("shortInterval", 0.2f).With("longInterval", 0.6f)
         .With("fireSound", Clip("dragon_fire")).With("delay", 1.5f);

        var c = Skill<Skill_Dragon_C>(d, "Skill C", SS(10f, 1f, 0f, 4f, 0.5f), champion);
        c.With("spell", Spell(c.gameObject, "Spell", 1.5f, 1.5f, BulletOf("Dragon Fire"), 9f))
         .With("shootInterval", 0.4f).With("castingTime", 1f);

        var dd = Skill<Skill_Shoot>(d, "Skill D", SS(6f, 1f, 0.5f, 0.2f, 0.3f), champion);
        dd.With("shooter", large);

        var e = Skill<Skill_Repeat>(d, "Skill E", SS(12f, 1f, 0f, 0f, 0.5f), champion);
        var eShot = Shot(e.gameObject, "Shot", Shooter(e.gameObject, "Shooter", BulletOf("Dragon Fire Small"), 10f, 2f, 1.2f, 1.5f), champion);
        e.With("skill", eShot).With("minRepeat", 2).With("maxRepeat", 4).With("interval", 0.3f);

        // Shooter i gets 0.6 + 0.6 × i as its last argument: three shots give 0.6, 1.2 and 1.8,
        // two give 0.6 and 1.2.
        Skill_Multy Multy(string name, float cooltime, int count)
        {
            var m = Skill<Skill_Multy>(d, name, SS(cooltime, 1f, 0f, 0f, 0.5f), champion);
            var shots = new Skill[count];
            for (int i = 0; i < count; i++)
                shots[i] = Shot(m.gameObject, "Shot " + i,
                    Shooter(m.gameObject, "Shooter " + i, BulletOf("Dragon Fire"), 8f, 2f, 1.2f, 0.6f + 0.6f * i), champion);
            return m.With("skills", shots).With("interval", 0.25f);
        }
        var f = Multy("Skill F", 15f, 3);
        var f2 = Multy("Skill F2", 14f, 2);

        // Only Skill A goes in m_skillA; B through F2 use the Dragon's own field names, and
        // skinNames picks "water" for Gold, Diamond and Challenger.
        dragon.With("m_skillA", a).With("skillB", b).With("skillC", c).With("skillD", dd).With("skillE", e)
              .With("skillF", f).With("skillF2", f2).With("large", large).With("small", small)
              .With("waterBullet", BulletOf("Dragon Water")).With("waterBulletLarge", BulletOf("Dragon Water Large"))
              .With("waterBulletSmall", BulletOf("Dragon Water Small"))
              .With("skinNames", new Dictionary<Tier, string>
              {
                  { Tier.Bronze, "normal" }, { Tier.Silver, "normal" }, { Tier.Gold, "water" }, { Tier.Platinum, "normal" },
                  { Tier.Diamond, "water" }, { Tier.Master, "normal" }, { Tier.Challenger, "water" },
              });
        Register("Prefabs/Jungle Monsters/Dragon", d);

        // Grump: walks, slams (A), throws rocks (D), pours a poison pool (B) and a nova (C).
        var grump = JungleMonster<Grump>("Grump", Tiers(300, 1.5f, 12f), 2f, 1.8f);
        var g = grump.gameObject;
        var gLook = MonsterLook(g, "grump", 1.8f);
        // The look's Animator is shared by Grump and its B and C skills.
        var ani = gLook.GetComponent<Animator>();

        var gA = Skill<Skill_Shoot>(g, "Skill A", SS(1.5f, 1f, 0.2f, 0.1f, 0.3f), champion);
        gA.With("shooter", Shooter(gA.gameObject, "Shooter", BulletOf("Grump Slam"), 10f, 0.25f, 0.8f, 0.8f));

        var gB = Skill<Skill_Grump_B>(g, "Skill B", SS(8f, 1f, 0f, 0f, 0.3f), champion);
        var pool = Child(gB.gameObject, "Pool", 0, 0, false);
        Box(pool, 5f, 1f, 0f, 0.5f, true);
        Look(pool, "Sprites/Effects/ef_poison_pool");
        // The pool deals 0.5 damage to champions each hitInterval of 0.5.
        pool.AddComponent<Skill_Collide>().With("targetTags", champion).With("damage", 0.5f).With("hitInterval", 0.5f);
        gB.With("grAnimator", ani).With("poisonAnimator", AnimatorChild(gB.gameObject, "Poison", "Sprites/Effects/ef_poison"))
          .With("pool", pool.GetComponent<Skill_Collide>()).With("poolHeight", 2f)
          .With("castingTime", 0.8f).With("fillingTime", 1f).With("clearingTime", 1f).With("purrSound", Clip("grump_purr"));

        var gC = Skill<Skill_Grump_C>(g, "Skill C", SS(10f, 1f, 0f, 2f, 0.3f), champion);
        // The nova starts inactive at height 2, where Nova Src sits; Nova Dst is at (4, 0.5).
        var nova = Child(gC.gameObject, "Nova", 0, 2f, false);
        var novaAnim = nova.AddComponent<Animator>();
        Look(nova, "Sprites/Effects/ef_nova");
        gC.With("grAnimator", ani).With("novaAnimator", novaAnim)
          .With("novaSrc", Child(gC.gameObject, "Nova Src", 0, 2f).transform)
          .With("novaDst", Child(gC.gameObject, "Nova Dst", 4f, 0.5f).transform)
          .With("nova", nova.AddComponent<Skill_AreaHit_Circle>().With("radius", 1.5f))
          .With("initialSize", 1f).With("castingTime", 1f).With("movingTime", 0.5f).With("flyingTime", 0.5f)
          .With("purrSound", Clip("grump_purr"));

        var gD = Skill<Skill_Shoot>(g, "Skill D", SS(5f, 1f, 0.3f, 0.1f, 0.3f), champion);
        gD.With("shooter", Shooter(gD.gameObject, "Shooter", BulletOf("Grump Rock"), 8f, 1.5f, 0.8f, 1.2f));

        grump.With("m_skillA", gA).With("skillB", gB).With("skillC", gC).With("skillD", gD)
             .With("nearArea", 2f).With("farArea", 7f).With("ani", ani);
        Register("Prefabs/Jungle Monsters/Grump", g);

        // Raptor: claws at close range (A, aimed), flies at the target from afar (B).
        var raptor = JungleMonster<Raptor>("Raptor", Tiers(250, 3f, 10f), 1.6f, 1.2f);
        var r = raptor.gameObject;
        var rLook = MonsterLook(r, "raptor", 1.2f);
        var rA = Skill<Skill_Shoot>(r, "Skill A", SS(1.2f, 1f, 0.2f, 0.1f, 0.3f), champion);
        rA.With("shooter", Shooter(rA.gameObject, "Shooter", BulletOf("Raptor Claw"), 10f, 0.3f, 0.6f, 0.6f));
        var rB = Skill<Skill_Raptor>(r, "Skill B", SS(5f, 1f, 0f, 1.5f, 0.3f), champion);
        // Skill B drives the look's Animator found in rLook.
        rB.With("animator", rLook.GetComponent<Animator>()).With("useCast", true).With("castingTime", 0.4f)
          .With("flyingDistance", 6f).With("attackSound", Clip("raptor_attack"));
        // Raptor attacks within 3 and moves within 7.
        raptor.With("m_skillA", rA).With("skillB", rB).With("movingRange", 7f).With("attackRange", 3f);
        Register("Prefabs/Jungle Monsters/Raptor", r);
    }
}
