/*
 * xUnit tests that start a stage, drive it with s.Do scripts of key holds, presses, releases,
 * waits and taps, and then check the champion, the monsters, the skill gauges, the score and the
 * time scale. Unqualified helpers such as Stage, StageAt, Champ, X, Spawn, Hit and WalkTo are
 * reached through using static Play. Each test holds its session in a using block, so it is
 * disposed when the test ends. Do returns the text logged during its steps, and the asserts search
 * it for sound, damage, score and HP lines. The tests come first, then the rule tests that call
 * the champion, gauge and hit methods directly.
 */
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The combat core in a tier stage started from the lobby, then the rules under it.</summary>
public class CombatTests
{
    [Fact]
    public void ChampionWalksJumpsAndLands()
    {
        using (var s = Stage())
        {
            var body = Champ.GetComponent<Rigidbody2D>();
            var x0 = X;
            Assert.True(Champ.isGrounded);
            // At 5 units per second, one second of holding covers about 5 units; the range allows
            // for frame steps.
            s.Do("hold right", "wait 1");
            Assert.Equal(5f, body.velocity.x, 2);                    // Jinx's speed
            Assert.InRange(X - x0, 4.8f, 5.2f);
            s.Do("release right");
            Assert.Equal(0f, body.velocity.x);
            var x1 = X;
            s.Do("press jump");
            // The jump leaves the ground at once, before any wait.
            Assert.False(Champ.isGrounded);
            s.Do("wait 0.4");
            Assert.InRange(Champ.transform.position.y, 2.5f, 4f);
            var vy = body.velocity.y;
            // A second press in the air must not reset the climb, so gravity keeps lowering the
            // vertical speed below the earlier reading.
            s.Do("press jump");                                      // no second jump in the air
            Assert.True(body.velocity.y < vy);
            s.Do("wait 2");
            Assert.True(Champ.isGrounded);
            Assert.Equal(0f, Champ.transform.position.y, 1);
            // The jump was straight up, so it lands at the x where it took off.
            Assert.Equal(x1, X, 1);
            s.Do("hold left", "wait 0.4", "release left");           // turning faces left
            Assert.Equal(180f, Champ.transform.eulerAngles.y, 1);
            // 0.4 s at 5 units per second is 2 units, hence the range 1.8 to 2.2.
            Assert.InRange(x1 - X, 1.8f, 2.2f);
            var bush = Object.FindObjectOfType<Bush>();              // the start set's, at x 9
            Assert.Equal(9f, bush.transform.position.x);
            // Walking to x 10 takes the champion past the bush at 9.
            WalkTo(s, 10f);
            s.Do("wait 0.8");                                        // swayed and eased back to rest
            Assert.Equal(0f, bush.transform.eulerAngles.y, 1);
        }
    }

    [Fact]
    public void JinxShotsKillAMonsterScoreAndChargeBAndU()
    {
        using (var s = Stage())
        {
            // Both gauges are emptied first, so the expected fills come from the three hits alone.
            Champ.skill_B.ClearCharge();
            Champ.skill_U.ClearCharge();
            var m = Spawn("meleeminion", 5);
            var shot = s.Do("press a", "wait 0.35");
            Assert.Contains("[sound] shoot", shot);
            Assert.Contains("Damage \"10\"", shot);
            // The minion starts at 30 hp: 30 - 10 = 20 after the first shot.
            Assert.Equal(20, m.hp);
            // Two more 10-damage shots take it from 20 to 0.
            var kill = s.Do("press a", "wait 0.35", "press a", "wait 0.35");
            Assert.True(m.isDead);
            // The score is shown as eight zero-padded digits.
            Assert.Contains("Score \"00000100\"", kill);
            Assert.Equal(100, Run.score);
            Assert.Equal(3 / 6f, Champ.skill_B.guage.value, 3);    // a hit is worth 1 s of B's 6 s
            Assert.Equal(3 / 25f, Champ.skill_U.guage.value, 3);   // and of U's 25 s
        }
    }

    [Fact]
    public void MasterYiSwordKillsAMonsterScoresAndChargesBAndU()
    {
        using (var s = Stage(BuyMasterYi))
        {
            Assert.IsType<MasterYi>(Champ);
            Champ.skill_B.ClearCharge();
            Champ.skill_U.ClearCharge();
            var m = Spawn("meleeminion", 1.5f);
            // Spawned 1.5 ahead, the minion is within the sword's reach; 12 damage takes it from
            // 30 to 18.
            Assert.Contains("Damage \"12\"", s.Do("press a", "wait 0.35"));
            Assert.Equal(18, m.hp);
            // Two more blows: 18 to 6, then dead.
            s.Do("press a", "wait 0.35", "press a", "wait 0.35");
            Assert.True(m.isDead);
            Assert.Equal(100, Run.score);
            Assert.Equal(3 / 6f, Champ.skill_B.guage.value, 3);
            Assert.Equal(3 / 25f, Champ.skill_U.guage.value, 3);
        }
    }

    [Fact]
    public void MasterYiUltimateRightAfterBSlowsTimeWithoutClashingWithBsSlow()
    {
        using (var s = Stage(BuyMasterYi))
        {
            // Holding attack for 0.6 s fires a charged B, which already plays the ultimate sound
            // and slows time on its own.
            var b = s.Do("hold a", "wait 0.6", "release a");             // a charged B
            Assert.Contains("[sound] ultimate", b);
            var u = s.Do("press u");
            Assert.DoesNotContain("Exception", u);
            Assert.Contains("[sound] ultimate", u);
            // The test expects U's slow to 0.1, set on top of B's, and no exception from the two
            // overlapping.
            Assert.Equal(0.1f, Time.timeScale, 3);
            s.Do("wait 1");
            // One second later the test expects normal speed again.
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void HeldAttackFiresSkillB()
    {
        using (var s = Stage())
        {
            var m = Spawn("siegeminion", 6);
            // After 0.6 s of holding, B's gauge is expected full and the charged sound logged.
            var held = s.Do("hold a", "wait 0.6");
            Assert.Contains("[sound] charged", held);
            Assert.Equal(1f, Champ.skill_B.guage.value);
            // Releasing spends B, so its gauge drops back to about zero.
            s.Do("release a", "wait 0.5");
            Assert.Equal(0f, Champ.skill_B.guage.value, 1);
            Assert.Equal(60 - 10 - 30, m.hp);                        // the shot, then the rocket's 3 × 10
        }
    }

    [Fact]
    public void JinxUltimateRocketBlastsOnceOnATargetItLeavesStanding()
    {
        // At Challenger tier a siege minion has 420 hp.
        using (var s = StageAt(Tier.Challenger))
        {
            var m = Spawn("siegeminion", 6);
            s.Do("press u", "wait 3");
            // 420 - 10 × 10 - 100 = 220: the blast is expected only once, even though the minion
            // survives it.
            Assert.Equal(420 - 100 - 100, m.hp);                     // the rocket's 10 × 10, then one blast
        }
    }

    [Fact]
    public void MonstersChaseAndHurtTheChampion()
    {
        using (var s = Stage())
        {
            var m = Spawn("meleeminion", 6);
            var hit = s.Do("wait 3");
            Assert.InRange(m.transform.position.x - X, 0f, 1.3f);    // came into its 1.3 reach
            // 200 - 8 = 192, which the HP bar shows as 192 / 200 = 96%.
            Assert.Equal(192, Champ.hp);                             // one 8-damage blow so far
            Assert.Contains("Damage \"8\"", hit);
            Assert.Contains("HP Fill <ui_hp_fill> 96%", hit);

            // Pix sees 6 ahead but gives up past 7 × √2: it hangs still, 6 ahead and 9 up.
            var pix = Spawn("pix", 6);
            // Distance to the champion is √(6² + 9²) = √117 ≈ 10.8, beyond 7 × √2 ≈ 9.9, so the
            // pix should not move at all.
            pix.transform.position += Vector3.up * 9;
            var at = pix.transform.position;
            s.Do("wait 2");
            Assert.Equal(at, pix.transform.position);
        }
    }

    // ---------------------------------------------------------------- rules

    [Fact]
    public void InvincibilityIsKeyedBySenderOrTimed()
    {
        using (var s = Stage())
        {
            // Two senders set invincibility; releasing only "a" must still leave it on, because
            // "b" holds it.
            Champ.Invinsible(true, "a");
            Champ.Invinsible(true, "b");
            Champ.Invinsible(false, "a");
            // Hit returns false when the blow is refused, and the hp stays at 200.
            Assert.False(Hit(Champ, 10));
            Assert.Equal(200, Champ.hp);
            Champ.Invinsible(false, "b");
            // With both keys released, the 10-damage hit lands: 200 to 190.
            Assert.True(Hit(Champ, 10));
            Assert.Equal(190, Champ.hp);

            Champ.Invinsible(1f);
            Champ.Invinsible(true, "c");
            // The shorter 0.5 s timer must not cut the 1 s one short.
            Champ.Invinsible(0.5f);
            s.Do("wait 0.9");
            // At 0.9 s the keyed hold is gone, but the 1 s timer has not run out yet.
            Champ.Invinsible(false, "c");
            Assert.True(Champ.isInvinsible);                         // the 1 s key still holds
            s.Do("wait 0.2");
            // At 1.1 s nothing holds any more.
            Assert.False(Champ.isInvinsible);
        }
    }

    [Fact]
    public void OnlyTheFirstDeathCountsAndRevivalRestoresHp()
    {
        using (var s = Stage())
        {
            int deaths = 0;
            Champ.OnDead += () => deaths++;
            // 150 damage leaves 50 hp, so the death below comes from calling Dead itself.
            Hit(Champ, 150);
            // Dead returns true only on the first death; a second call returns false and adds
            // nothing.
            Assert.True(Champ.Dead());
            Assert.False(Champ.Dead());
            // A dead champion takes no hit and no healing: hp stays at 0 and OnDead has run once.
            Assert.False(Hit(Champ, 1));
            Champ.Heal(20);
            Assert.Equal(1, deaths);
            Assert.Equal(0, Champ.hp);
            // Tapping the revive ad brings the champion back at full 200 hp.
            s.Do("tap Revive Ad");
            Assert.False(Champ.isDead);
            Assert.Equal(200, Champ.hp);
            var m = Spawn("meleeminion", 9);
            // Exactly 30 damage on a 30 hp minion kills it; afterwards Dead and Hit both return
            // false.
            Assert.True(Hit(m, 30));
            Assert.True(m.isDead);
            Assert.False(m.Dead());
            Assert.False(Hit(m, 30));
        }
    }

    [Fact]
    public void GaugeChargesByTimeAndHitsWithCooltimeDecrease()
    {
        using (var s = Stage())
        {
            // B's cooltime is 6 s and one hit counts as 1 s of charge.
            var b = Champ.skill_B;                                   // cooltime 6, a hit worth 1 s
            int full = 0;
            b.OnCharge += () => full++;
            b.ClearCharge();
            // An empty gauge cannot be used, and SkillB reports the refusal as false.
            Assert.False(b.CanActive());
            Assert.False(Champ.SkillB());
            b.Charge(3f);
            b.Charge();
            // 3 s plus one hit's 1 s gives 4 of 6 s, about 0.667.
            Assert.Equal(4 / 6f, b.guage.value, 3);
            b.SetCooltimeDecrease(0.5f);                             // 3 s
            // With a 0.5 decrease the cooltime is 3 s, so 0.5 s adds 0.5 / 3 = 1/6 and the fill
            // reaches 5/6.
            b.Charge(0.5f);
            Assert.Equal(5 / 6f, b.guage.value, 3);
            Assert.Equal(0, full);
            // 5/6 + 2/3 passes 1; the fill stops at 1 and OnCharge fires once.
            b.Charge(2f);
            Assert.Equal(1f, b.guage.value);
            Assert.Equal(1, full);
            Assert.True(b.CanActive());
            Assert.True(Champ.SkillB());
            // Using B empties the gauge.
            Assert.Equal(0f, b.guage.value);
            b.SetCooltimeDecrease(5f);                               // capped at 0.9: 0.6 s
            // The decrease is capped at 0.9, so the cooltime is 6 × 0.1 = 0.6 s, and 0.3 s fills
            // half of it.
            b.Charge(0.3f);
            Assert.Equal(0.5f, b.guage.value, 3);
            s.Do("wait 1");                                          // B does not charge by time
            Assert.Equal(0.5f, b.guage.value, 3);
        }
    }

    [Fact]
    public void AreaHitStrikesEachMatchingTargetOnce()
    {
        using (var s = Stage(BuyMasterYi))
        {
            var near = Spawn("meleeminion", 1.2f);
            var far = Spawn("meleeminion", 1.7f);
            var behind = Spawn("meleeminion", -1.5f);
            s.Do("press a");
            // Both minions take the sword's 12 damage: 30 to 18.
            Assert.Equal(18, near.hp);                               // both in the sword's box
            Assert.Equal(18, far.hp);
            // The one behind is outside the box and keeps its 30 hp.
            Assert.Equal(30, behind.hp);
            Assert.Equal(250, Champ.hp);                             // inside it too, but not a Monster

            var hits = 0;
            var col = near.GetComponent<Collider2D>();
            // The list holds one minion's collider twice and the champion's once.
            HitableBody.HitAll(new[] { col, col, Champ.GetComponent<Collider2D>() },
                new Attack(5, Champ, t => hits++), TargetTags.Monster);
            // The duplicate is struck only once and the champion is left out by the Monster
            // filter: 18 - 5 = 13.
            Assert.Equal(1, hits);
            Assert.Equal(13, near.hp);
            Assert.Equal(250, Champ.hp);
            // A tag passes when its flag is among the ones given; Item matches no flag, even with
            // every bit set.
            Assert.True(HitableBody.CanHit("Ground", TargetTags.Monster | TargetTags.Ground));
            Assert.False(HitableBody.CanHit("Item", (TargetTags)~0));
        }
    }
}
