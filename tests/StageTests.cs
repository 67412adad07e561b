/*
 * Plays tier runs the way a player does and then checks the rules beneath them. Play holds the
 * helpers the tests share, imported with using static. They cover the ways into StageScene from
 * the lobby, profile setup before the start, pool objects placed relative to the champion, damage
 * with or without kill credit, and movement by holding pad arrows in 0.1 s steps. The random seed
 * is set right before each start, so the map's middle sets come out the same every time. Tests
 * read Champion.instance and StageManager.globalData between Session commands, so anything they
 * set in code is seen on the next frame the session runs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>Starting and playing a tier run the way a player does, for the stage and combat tests.</summary>
public static class Play
{
    public static ChampionCard Card => Player.instance.GetChampion("jinx");
    /// <summary>
    /// These properties read the current instance on each access, so they follow the new champion
    /// after a retry or a next-tier load.
    /// </summary>
    public static Champion Champ => Champion.instance;
    public static float X => Champ.transform.position.x;
    /// <summary>
    /// This run data is kept across stage loads, which the boss test relies on when it checks
    /// score, gold and gems in the next tier.
    /// </summary>
    public static StageManager.GlobalData Run => StageManager.globalData;
    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// A tier run from the lobby's start button after setup. The map's random middles follow the
    /// seed; 2 gives start, Set 2 (the shop), Set 1, jungle, Set 3, boss.
    /// </summary>
    public static Session Stage(Action<Session> setup = null, int seed = 2, string folder = null)
    {
        // setup runs in the lobby, so gold, gems, upgrades or settings are in place before the
        // start tap. Seeding after setup means the map draws from the seed's sequence whatever
        // setup did.
        var s = LobbyTests.Lobby(folder);
        setup?.Invoke(s);
        Random.InitState(seed);
        // The three-second wait covers the scene load, and the assert means every caller starts in
        // StageScene.
        Assert.Contains("scene: StageScene", s.Do("tap tierStart/startButton", "wait 3"));
        return s;
    }

    /// <summary>A Jinx run at any tier through StageManager.StartStage, the call the start button makes.</summary>
    public static Session StageAt(Tier tier, int seed = 2)
    {
        var s = LobbyTests.Lobby();
        Random.InitState(seed);
        // Calling StartStage directly skips the lobby's tier picker. That picker stops at the
        // card's tier and at Platinum, so Diamond or Challenger could not be reached through it.
        StageManager.StartStage(tier, "jinx", "normal");
        Assert.Contains("scene: StageScene", s.Do("wait 3"));
        return s;
    }

    /// <summary>Master Yi bought in the lobby once Jinx reached Silver, then selected.</summary>
    public static void BuyMasterYi(Session s)
    {
        // 50 gems and a Silver record meet both purchase conditions the lobby test shows.
        Player.instance.AcquireGem(Credit.Gem(50));
        Card.NewRecord(Tier.Silver, 0);
        s.Do("tap card_masteryi", "tap btn_purchase", "tap purchaseDialog/btn_accept");
    }

    /// <summary>Upgrades bought in the lobby with Jinx's gold.</summary>
    public static void Upgrade(string id, int levels, Tier tier = Tier.Bronze)
    {
        // The record sets the tier that unlocks upgrades (posion needs Gold), and 1000 gold pays
        // for the levels. Purchase returns false when refused, which fails the test here.
        Card.NewRecord(tier, 0);
        Card.AcquireGold(1000);
        for (int i = 0; i < levels; i++) Assert.True(Card.upgrades[id].Purchase());
        // Spending the rest leaves the card with no gold, so later gold checks see only what the
        // test adds.
        Card.SpendGold(Card.gold);
    }

    /// <summary>A field monster from the pool, as a spawner makes it, dx ahead of the champion.</summary>
    public static Monster Spawn(string id, float dx)
    {
        var m = Monster.Generate(id);
        // The monster is placed relative to the champion, so its distance is the same wherever the
        // map has put the champion.
        m.transform.position = Champ.transform.position + Vector3.right * dx;
        return m;
    }

    /// <summary>A pickup from the pool, as an item spawner drops it, at an offset from the champion.</summary>
    public static Item Drop(Item prefab, float dx, float dy)
    {
        var item = ItemSpawner.Generate(prefab);
        // The item is activated because the test places it by hand. An inactive item afterwards is
        // how the tests see that it was picked up.
        item.gameObject.SetActive(true);
        item.transform.position = Champ.transform.position + new Vector3(dx, dy);
        return item;
    }

    /// <summary>A hit with no attacker behind it.</summary>
    public static bool Hit(Character target, int damage) => target.Hited(new Attack(damage, null));

    /// <summary>A hit as the champion's skills build it: a kill is credited to the champion.</summary>
    public static bool Strike(Character target, int damage) => target.Hited(new Attack(damage, Champ, null, Champ.NotifyKill));

    /// <summary>Holds an arrow until done (checked each 0.1 s), then lets go if the pad is still shown.</summary>
    public static string WalkUntil(Session s, Func<bool> done, string arrow = "right")
    {
        var printed = s.Do("hold " + arrow);
        // At most 600 waits of 0.1 s, 60 s of game time, so a condition that never comes true ends
        // the loop instead of hanging; the caller's assert then fails.
        for (int i = 0; i < 600 && !done(); i++) printed += s.Do("wait 0.1");
        // When a boss intro or a scene change has removed the GamePad there is nothing to release,
        // so only the printed text is returned.
        return Find<GamePad>() == null ? printed : printed + s.Do("release " + arrow);
    }

    /// <summary>
    /// The arrow is chosen from the side the champion is on. Because the check runs once per 0.1 s
    /// step, the champion can overshoot x by up to one step.
    /// </summary>
    public static string WalkTo(Session s, float x) =>
        X < x ? WalkUntil(s, () => X >= x) : WalkUntil(s, () => X <= x, "left");

    /// <summary>Walks into the shop portal of the map's Set 2 and waits for its gauge.</summary>
    public static string OpenShop(Session s)
    {
        // The 1.2 s wait fills the portal's gauge, so the shop is open when the screen is read.
        WalkTo(s, Find<ItemStore>().transform.position.x);
        s.Do("wait 1.2");
        return LobbyTests.Screen();
    }

    /// <summary>Walks to the boss arena's trigger; returns once the intro has taken the pad.</summary>
    public static string WalkToBoss(Session s) => WalkUntil(s, () => Find<GamePad>() == null);
}

/// <summary>Stage play through the StageScene the host builds, then the rules under it.</summary>
public class StageTests
{
    [Fact]
    public void StartFromTheLobbyBuildsTheMapTheChampionAndTheHud()
    {
        using (var s = LobbyTests.Lobby())
        {
            // One damage level and the firecracker skin give the 1.015 and 1.05 factors checked
            // below.
            Upgrade("damage", 1);
            Card.AcquireGold(300);
            Assert.True(Card.skins[1].Purchase());                  // firecracker: damage +5%
            // The seed is set here because the start is tapped directly rather than through Stage.
            Random.InitState(2);
            var hud = s.Do("tap tierStart/startButton", "wait 3");
            Assert.Contains("[analytics] START] jinx_Bronze", hud);
            foreach (var shown in new[] { "Tier Name \"Bronze\"", "Tier Icon <ui_icon_tier_1>", "Champion Face <ui_face_jinx_on>",
                "Top Bar/Gold \"0\"", "Score \"00000000\"", "HP Fill <ui_hp_fill>", "Skill B Gauge <ui_skill_b>",
                "Skill U Gauge <ui_skill_u>", "Map Progress [slider", "Buff Icon <bf_skin_jinx_firecracker>", "Attack Button [button]" })
                Assert.Contains(shown, hud);
            var sets = Object.FindObjectsOfType<PlatformSet>().OrderBy(p => p.transform.position.x).ToArray();
            // Bronze's middle-set names get the "(Clone)" suffix Unity gives instantiated prefabs.
            var middles = TierTable.GetPlatformGeneratingData(Tier.Bronze).middles.Select(m => m.name + "(Clone)");
            Assert.Equal("Platform Set start(Clone)", sets[0].name);
            Assert.Contains(sets[1].name, middles);
            // Each set begins where the one before it ends, so the start set's width is the second
            // set's x.
            Assert.Equal(sets[0].width, sets[1].transform.position.x);
            Assert.Equal(3f, X, 1);
            Assert.True(Champ.isGrounded);
            // Base damage 10, times 1.015 for one damage level and 1.05 for firecracker, gives
            // 10.65675.
            Assert.Equal(10 * 1.015f * 1.05f, Champ.damage, 3);
            Assert.Equal(Champ.maxHp, Champ.hp);
        }
    }

    [Fact]
    public void PadButtonsMoveJumpAttackUltimateAndUseAPotion()
    {
        // The 50 gold pays for the shop's elixir later in the test.
        using (var s = Stage(_ => Card.AcquireGold(50)))
        {
            s.Do("tap Jump", "wait 0.3");
            // 0.3 s after the jump the champion is between 1.5 and 3.5 above the ground.
            Assert.InRange(Champ.transform.position.y, 1.5f, 3.5f);
            s.Do("wait 2");
            Assert.True(Champ.isGrounded);
            Assert.Contains("[sound] shoot", s.Do("tap Attack Button"));
            var m = Spawn("meleeminion", 7);
            int deaths = 0;
            m.OnDead += () => deaths++;                              // its pool may hand it out again
            Assert.Contains("[sound] ultimate", s.Do("tap Ultimate Button"));
            // The ultimate slows time to 0.1 and empties its gauge, which is why the second tap
            // does nothing.
            Assert.Equal(0.1f, Time.timeScale, 3);
            Assert.Equal(0f, Champ.skill_U.guage.value, 2);
            Assert.DoesNotContain("[sound] ultimate", s.Do("tap Ultimate Button"));   // not charged again
            s.Do("wait 3");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1, deaths);                                 // 10 × 10 in the blast

            OpenShop(s);
            s.Do("tap Buy elixir", "tap Purchase Accept", "tap Store Close");
            var used = s.Do("tap Posion Button");
            // Using the potion empties the slot and shows its buff. Elixir of Wrath raises damage
            // from 10 to 13, a 30% gain.
            Assert.Contains("- HUD/UI_Stage/Item Slot/Posion Item", used);
            Assert.Contains("Buff Name \"Elixir of Wrath\"", used);
            Assert.Equal(13f, Champ.damage, 3);
            Assert.False(Champ.HasPosionItem());
        }
    }

    [Fact]
    public void KillsScoreWithTheComboAndPickupsAndDamageTextsShow()
    {
        using (var s = Stage())
        {
            // Two minions 0.6 apart are caught by the same attacks, and six presses 0.35 s apart
            // kill both.
            var a = Spawn("meleeminion", 4);
            var b = Spawn("meleeminion", 4.6f);
            var fight = "";
            for (int i = 0; i < 6; i++) fight += s.Do("press a", "wait 0.35");
            Assert.True(a.isDead && b.isDead);
            Assert.Contains("Damage \"10\"", fight);
            Assert.Contains("Combo Count \"2\"", fight);
            Assert.Contains("Score \"00000201\"", fight);            // the second kill: (1 + 0.01) × 100
            s.Do("wait 3.2");                                        // the combo runs out
            // After 3.2 s with no kill the combo is back to 0, so the next kill scores a plain
            // 100: 201 + 100 = 301.
            Assert.Equal(0, Champ.combo.combo);
            Strike(Spawn("meleeminion", 9), 30);
            Assert.Equal(301, Run.score);

            var gold = Run.gold;
            var walk = WalkTo(s, 15);                                // three coins on the start set
            // Splitting on the sound text counts how often it was printed, as the number of pieces
            // minus one.
            Assert.Equal(3, walk.Split("[sound] coin_get").Length - 1);
            Assert.Equal(gold + 3, Run.gold);
            Assert.Contains($"Top Bar/Gold \"{gold + 3}\"", walk);

            // 100 damage brings 200 hp down to 100, so the potion's 60 fits under the maximum.
            Hit(Champ, 100);
            var hp = Champ.hp;
            Drop(ItemTable.GetPosion(), 0, 0.5f);
            Drop(ItemTable.GetGem(), 0, 0.5f);
            var high = Drop(ItemTable.GetCoin(), 1, 2.5f);           // no magnet upgrade: out of reach
            Assert.Contains("[sound] gem_get", s.Do("wait 0.5"));
            Assert.Equal(1, Run.gem);
            Assert.Equal(hp + 60, Champ.hp);                          // 30% of 200
            Assert.True(high.gameObject.activeSelf);
        }
    }

    [Fact]
    public void JungleCampGivesABuffAGemAndAPotionThenLetsTheChampionLeave()
    {
        using (var s = Stage())
        {
            JunglePlatformSet jungle = null;
            // The loop waits until the jungle set exists and the champion is 12 past its start,
            // which takes the champion into the camp at height 40.
            WalkUntil(s, () => (jungle = Find<JunglePlatformSet>()) != null && X >= jungle.transform.position.x + 12);
            Assert.Contains("Monster Face <ui_face_grump>", s.Do("wait 1.6"));
            Assert.Equal(40f, Champ.transform.position.y, 0);
            var grump = Find<Grump>();
            WalkTo(s, grump.transform.position.x - 8);
            // Strike leaves the grump 5 hp, so the pad's attack lands the kill and the kill's
            // effects show up in the printed text.
            Strike(grump, grump.hp - 5);
            var killed = s.Do("press a", "wait 0.5");
            Assert.True(grump.isDead);
            var buff = Run.buffs.Single();
            Assert.Contains("Toast Message \"Buff acquired: " + buff.GetName() + "\"", killed);
            Assert.Contains("[sound] buff", killed);
            Assert.Contains("- HUD/UI_Monster/Monster Face", killed);
            Assert.Contains(buff, Champ.buffs);
            Assert.Contains(buff.id, new[] { "might_a", "vigor_a", "swift_a" });   // Bronze's camp buffs

            Hit(Champ, 50);
            var hp = Champ.hp;
            WalkTo(s, grump.transform.position.x - 0.5f);           // the gem and potion float above it
            s.Do("press jump", "wait 1.5");
            Assert.Equal(1, Run.gem);
            // The potion heals 30% of max hp, capped at the maximum, which 50 damage may or may
            // not reach.
            Assert.Equal(Mathf.Min(Champ.maxHp, hp + (int)(Champ.maxHp * 0.3f)), Champ.hp);

            WalkTo(s, jungle.transform.position.x + 2);              // the Go Stage portal
            s.Do("wait 1.6");
            // The portal sets the champion back on the ground 12 past the jungle set's start.
            Assert.Equal(jungle.transform.position.x + 12, X, 1);
            Assert.Equal(0f, Champ.transform.position.y, 0);
        }
    }

    [Fact]
    public void ShopSellsForGoldOrGemsRefusesWhenShortAndAsksBeforeASwap()
    {
        // 300 gold and 4 gems; lost_chapter costs 5 gems, so it stays just out of reach.
        using (var s = Stage(_ => { Card.AcquireGold(300); Player.instance.AcquireGem(Credit.Gem(4)); }))
        {
            var open = OpenShop(s);
            Assert.Contains("Store Gold Amount \"300\"", open);
            Assert.Contains("Store Gem Amount \"4\"", open);
            Assert.Contains("Buy lost_chapter [button, disabled]", open);   // 5 gems
            Assert.Contains("not interactable", s.Do("tap Buy lost_chapter"));
            var store = Find<ItemStore>();
            // Calling Purchase on the store directly is refused as well.
            Assert.False(store.Purchase(store.items.Single(i => i.id == "lost_chapter")));

            s.Do("tap Buy long_sword");
            var sword = s.Do("tap Purchase Accept");
            Assert.Contains("Toast Message \"Buff acquired: Long Sword\"", sword);
            Assert.Contains("Store Owner Script \"Thanks for shopping! Come back anytime.\"", sword);
            Assert.Contains("Buy long_sword [button, disabled]", sword);    // owned for this run
            // The long sword costs 100 gold: 300 → 200.
            Assert.Equal(200, (int)Card.gold);

            s.Do("tap Buy shield_potion", "tap Purchase Accept");
            // The shield potion costs 3 gems: 4 → 1.
            Assert.Equal(1, (int)Player.instance.gem);
            // Buying a potion while one is held asks first, and rejecting keeps the old one.
            Assert.Contains("\"Your current potion will be replaced. Continue?\"", s.Do("tap Buy elixir"));
            s.Do("tap Dialog Reject");
            Assert.Equal("shield_potion", Champ.posionItem.id);
            s.Do("tap Buy elixir", "tap Dialog Accept", "tap Purchase Accept");
            Assert.Equal("elixir", Champ.posionItem.id);
            // The elixir costs 50 gold: 200 → 150.
            Assert.Equal(150, (int)Card.gold);

            s.Do("tap Buy random_buff", "tap Purchase Accept");
            var first = Champ.buffs.Single(b => b.id.StartsWith("random_"));
            Assert.Contains("\"Your current random buff will be replaced. Continue?\"", s.Do("tap Buy random_buff"));
            // The random buff is replaced rather than added: exactly one random_ buff remains, and
            // its id differs from the first.
            var swapped = s.Do("tap Dialog Accept", "tap Purchase Accept");
            var second = Champ.buffs.Single(b => b.id.StartsWith("random_"));
            Assert.NotEqual(first.id, second.id);
            // Two random buffs at 60 gold each take 150 down to 30, too little for a third.
            Assert.Contains("Buy random_buff [button, disabled]", swapped);  // 30 gold left
            Assert.Equal(30, (int)Card.gold);
            // The toast is gone after 2 s.
            Assert.Contains("- Toast(Clone)/Toast Message", s.Do("wait 2"));
        }
    }

    [Fact]
    public void BossClearLoadsTheNextTierCarryingBuffsRevivalsGoldAndScore()
    {
        string folder;
        using (var s = LobbyTests.Lobby()) { folder = s.folder; LobbyTests.SaveQuest(104, 0); }   // clear a Bronze stage
        using (var s = Stage(_ => Card.AcquireGold(100), folder: folder))
        {
            OpenShop(s);
            s.Do("tap Buy long_sword", "tap Purchase Accept", "tap Store Close");
            // The ad revival used here shows as 1/2 in the next tier's dialog, so used revivals
            // carry over.
            Hit(Champ, Champ.hp);
            s.Do("tap Revive Ad", "wait 3.2");

            var intro = WalkToBoss(s);
            Assert.Contains("[music] bgm_boss", intro);
            var map = Object.FindObjectsOfType<PlatformSet>().OrderBy(p => p.transform.position.x).Select(p => p.GetId()).ToArray();
            Assert.Equal(new[] { "start", "2", "1", "jungle", "3", "boss" }, map);   // seed 2's middles
            Assert.Contains("Boss Name \"Dragon\"", s.Do("wait 1.2"));
            Assert.Contains("Monster Face <ui_face_dragon>", s.Do("wait 2.2"));
            var dragon = Find<Dragon>();
            WalkTo(s, dragon.transform.position.x - 6);
            Strike(dragon, dragon.hp - 5);
            // Its progress stays 0, so the boss clear does not count toward this quest.
            var tutorial = Quest.Generate(102);                      // a quest stage's quest
            var clear = s.Do("press a", "wait 0.5");
            Assert.True(dragon.isDead);
            Assert.Equal(0, tutorial.currentProgress);
            Assert.Contains("[analytics] STAGE_CLEAR] jinx_Bronze", clear);
            Assert.Contains("Quest Condition \"Quest complete!\"", clear);
            var score = Run.score;
            var gold = Run.gold;
            Assert.Equal(100, score);

            // After 9 s the next tier loads with the score, gold, gems, buffs and used revival
            // carried over.
            var next = s.Do("wait 9");
            Assert.Contains("[analytics] START] jinx_Silver", next);
            Assert.Contains("Tier Name \"Silver\"", next);
            Assert.Contains("Score \"00000100\"", next);
            Assert.Contains($"Top Bar/Gold \"{gold}\"", next);
            Assert.Contains("Buff Icon <bf_long_sword>", next);
            Assert.Equal(score, Run.score);
            Assert.Equal(gold, Run.gold);
            Assert.Equal(2, Run.gem);                                // the boss's two gems
            Assert.Contains(Champ.buffs, b => b.id == "long_sword");
            // Base damage 10 times 1.15 for the long sword gives 11.5.
            Assert.Equal(11.5f, Champ.damage, 3);
            Hit(Champ, Champ.hp);
            Assert.Contains("Revive Title \"Revive? (1/2)\"", s.Do("step"));
        }
    }

    [Fact]
    public void ChallengerClearShowsTheClearDialogThenTheLobby()
    {
        using (var s = StageAt(Tier.Challenger))
        {
            Champ.Invinsible(true, this);                            // Challenger's minions would end the walk
            WalkToBoss(s);
            s.Do("wait 3.5");
            var dragon = Find<Dragon>();
            WalkTo(s, dragon.transform.position.x - 6);
            Strike(dragon, dragon.hp - 5);
            var clear = s.Do("press a", "wait 9");
            Assert.Contains("[analytics] STAGE_CLEAR] jinx_Challenger", clear);
            Assert.Contains("Clear Tier \"Challenger<color=white> Clear!</color>\"", clear);
            Assert.Contains("Clear Score \"00000100\"", clear);
            // Challenger is the last tier, so no next start is logged and closing the clear dialog
            // goes back to the lobby.
            Assert.DoesNotContain("START]", clear);
            Assert.Contains("scene: StoreScene", s.Do("tap Clear Close"));
            // The clear is credited to the card, with tier Challenger and high score 100.
            Assert.Equal(Tier.Challenger, Card.tier);
            Assert.Equal(100, Card.highScore);
        }
    }

    [Fact]
    public void DeathOffersARevivalByCoinOrAdAndTheThirdIsGameOver()
    {
        using (var s = Stage(_ => Card.AcquireGold(60)))
        {
            Hit(Champ, Champ.hp);
            var dialog = s.Do("step");
            Assert.Contains("[analytics] DEAD] jinx_Bronze", dialog);
            Assert.Contains("Revive Title \"Revive? (0/2)\"", dialog);
            // Bronze's coin revival costs 50, and the 60 gold given is enough.
            Assert.Contains("Revive Price \"50\"", dialog);
            Assert.Contains("Revive Coin [button]", dialog);
            var coin = s.Do("tap Revive Coin");
            Assert.Contains("[analytics] REVIVE] jinx_Bronze {life=2, type=gold}", coin);
            Assert.Contains("[sound] revive", coin);
            // 60 − 50 leaves 10 gold, and hp is back to the full 200.
            Assert.Equal(10, (int)Card.gold);
            Assert.Equal(200, Champ.hp);
            Assert.True(Champ.transform.position.y > 4);             // back above the ground
            s.Do("wait 2.8");
            // Hits do not land 2.8 s after the revival, but they do 0.4 s later.
            Assert.False(Hit(Champ, 10));
            s.Do("wait 0.4");
            Assert.True(Hit(Champ, 10));
            Assert.True(Champ.isGrounded);

            Hit(Champ, Champ.hp);
            dialog = s.Do("step");
            Assert.Contains("Revive Title \"Revive? (1/2)\"", dialog);
            Assert.Contains("Revive Coin [button, disabled]", dialog);   // 10 gold left
            // The ad revival is still offered without gold. Revivals log life 2, then 1, and once
            // both are used the third death goes straight to game over.
            Assert.Contains("REVIVE] jinx_Bronze {life=1, type=ad}", s.Do("tap Revive Ad"));
            Assert.False(Champ.isDead);

            s.Do("wait 3.2");
            Hit(Champ, Champ.hp);
            var over = s.Do("step");
            Assert.Contains("[analytics] GAME_OVER] jinx_Bronze", over);
            Assert.Contains("GameOver Retry [button]", over);
            Assert.DoesNotContain("Revive Title", over);
        }
    }

    [Fact]
    public void GameOverCreditsAndSavesTheProfileThenExitsToTheLobby()
    {
        using (var s = Stage())
        {
            WalkTo(s, 15);                                           // three coins
            Strike(Spawn("meleeminion", 3), 30);
            Drop(ItemTable.GetGem(), 0, 0.5f);
            s.Do("wait 0.2");
            var gold = Run.gold;
            Assert.InRange(gold, 3, 4);                              // and maybe the kill's coin
            Hit(Champ, Champ.hp);
            // Leaving the revive dialog ends the run. After 4 s the results show, and the run's
            // gold and gem have been credited to the profile and saved.
            Assert.Contains("GameOver Tier \"Bronze\"", s.Do("tap Revive Exit"));
            var results = s.Do("wait 4");
            Assert.Contains($"GameOver Gold \"{gold}\"", results);
            Assert.Contains("GameOver Score \"00000100\"", results);
            Assert.Equal(gold, (int)Card.gold);
            Assert.Equal(1, (int)Player.instance.gem);
            Assert.Equal(Tier.Bronze, Card.tier);
            Assert.Equal(100, Card.highScore);
            // The Data save is read back to check that the credit reached the file and not just
            // memory.
            var saved = FileManager.LoadData("Data")["data"];
            Assert.Equal(1, (int)saved["gem"].i);
            Assert.Equal(gold, (int)saved["champion"]["jinx"]["gold"].i);
            Assert.Equal(100, (int)saved["champion"]["jinx"]["high score"].i);
            Assert.Equal((int)Tier.Bronze, (int)saved["champion"]["jinx"]["tier"].i);
            var lobby = s.Do("tap GameOver Exit");
            Assert.Contains("scene: StoreScene", lobby);
            Assert.Contains("scoreText \"Score 100\"", lobby);
        }
    }

    [Fact]
    public void TheSavedCameraShakeSettingHoldsInTheStageAndItsPausePanel()
    {
        using (var s = Stage(lobby => lobby.Do("tap btn_setting", "set shakeToggle off", "tap settingWindow/btn_close")))
        {
            // With shake off, firing the ultimate prints no [shake] line.
            Assert.DoesNotContain("[shake]", s.Do("press u", "wait 4"));
            Assert.Contains("shakeToggle \"Camera shake\" [toggle off]", s.Do("tap Pause Button"));
            s.Do("set shakeToggle on", "tap Resume");
            // Charging 25 refills the ultimate used above, enough to fire it again.
            Champ.skill_U.Charge(25f);
            Assert.Contains("[shake] Explosion(Large)", s.Do("press u", "wait 4"));
        }
    }

    [Fact]
    public void PauseByBackOrButtonResumesRetriesOrExitsAfterConfirming()
    {
        using (var s = Stage())
        {
            Assert.Contains("Pause Title \"Paused\"", s.Do("back"));
            // Pause sets timeScale to 0, so holding right for a second does not move the champion:
            // x stays at the starting 3.
            Assert.Equal(0f, Time.timeScale);
            s.Do("hold right", "wait 1");
            Assert.Equal(3f, X, 1);
            Assert.Contains("- HUD/Pause Panel/Resume", s.Do("release right", "back"));
            Assert.Equal(1f, Time.timeScale);
            s.Do("tap Pause Button");
            Assert.Contains("- HUD/Pause Panel/Resume", s.Do("tap Resume"));
            Assert.Equal(1f, Time.timeScale);

            Strike(Spawn("meleeminion", 3), 30);
            s.Do("tap Pause Button");
            Assert.Contains("\"Restart from your starting tier?\"", s.Do("tap Pause Retry"));
            s.Do("tap Dialog Reject");
            // Rejecting keeps the run going, with the score still 100 from the kill.
            Assert.Equal(100, Run.score);
            var retry = s.Do("tap Pause Retry", "tap Dialog Accept", "wait 3");
            Assert.Contains("[analytics] START] jinx_Bronze", retry);
            Assert.Equal(0, Run.score);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(100, Card.highScore);                      // the left run was credited

            s.Do("tap Pause Button");
            Assert.Contains("\"Do you really want to leave?\"", s.Do("tap Pause Exit"));
            Assert.Contains("scene: StoreScene", s.Do("tap Dialog Accept"));
        }
    }

    [Fact]
    public void KillAndItemQuestTrackersShowTheirProgress()
    {
        string folder;
        using (var s = Stage())
        {
            folder = s.folder;
            Assert.Contains("Quest Count \"<color=white>(0/5)</color>\"", LobbyTests.Screen());
            var kill = "";
            Strike(Spawn("meleeminion", 9), 30);
            kill += s.Do("step");
            Strike(Spawn("mageminion", 9), 30);                      // not the quest's monster
            kill += s.Do("step");
            Assert.Contains("Quest Condition \" Defeat <color=white>5</color> <color=white>Melee Minion</color> <color=white>(1/5)</color>\"", kill);
            Assert.Contains("[sound] quest_each", kill);
            Assert.DoesNotContain("(2/5)", kill);
            LobbyTests.SaveQuest(105, 0);                            // mana crystals from mage minions, rate 0.5
        }
        using (var s = Stage(folder: folder))
        {
            Assert.Contains("Mana Crystal", LobbyTests.Screen());
            var quest = QuestManager.instance.mainQuest;
            for (int i = 0; i < 8; i++) Strike(Spawn("mageminion", 9), 100);
            // Eight mage kills at rate 0.5 give a count that depends on chance, so only a range is
            // checked and the expected text is built from the count that resulted.
            Assert.InRange(quest.currentProgress, 1, 3);
            var count = quest.CanClear() ? "Quest complete!" : $"<color=white>({quest.currentProgress}/3)</color>";
            Assert.Contains($"Quest Count \"{count}\"", s.Do("step"));
        }
    }

    [Fact]
    public void HitAndTimeLimitTrackersCountAndFail()
    {
        string folder;
        using (var s = LobbyTests.Lobby()) { folder = s.folder; LobbyTests.SaveQuest(106, 0); }
        using (var s = Stage(folder: folder))
        {
            Assert.Contains("Quest Check \"Hits 0/10\"", LobbyTests.Screen());
            // Ten 1-damage hits reach the limit of 10, and the eleventh fails the quest.
            for (int i = 0; i < 10; i++) Hit(Champ, 1);
            Assert.Contains("Quest Check \"Hits 10/10\"", s.Do("step"));
            Hit(Champ, 1);
            Assert.Contains("Quest Check \"Quest failed\"", s.Do("step"));
            LobbyTests.SaveQuest(107, 0);                            // clear within 300 s
        }
        using (var s = Stage(folder: folder))
        {
            // The 300 s limit shows 00:04:5x just after the start and 00:04:4x ten seconds later.
            Assert.Contains("Quest Check \"00:04:5", LobbyTests.Screen());
            Assert.Contains("Quest Check \"00:04:4", s.Do("wait 10"));
        }
    }

    // ---------------------------------------------------------------- rules

    [Fact]
    public void DamageAndHpFollowUpgradesAndTheCombo()
    {
        using (var s = Stage(_ => { Upgrade("damage", 10); Upgrade("hp", 10); }))
        {
            Assert.Equal(230, Champ.maxHp);                          // 200 × (1 + 10 × 0.015)
            Assert.Equal(230, Champ.hp);
            // Ten damage levels at 1.5% each: 10 × 1.15 = 11.5.
            Assert.Equal(11.5f, Champ.damage, 3);
            var siege = Spawn("siegeminion", 5);
            // The damage text shows 11, the fraction dropped, and the siege minion goes from 60 to
            // 49.
            Assert.Contains("Damage \"11\"", s.Do("press a", "wait 0.4"));
            Assert.Equal(49, siege.hp);
            Strike(Spawn("meleeminion", 9), 30);
            Assert.Equal(11.5f * 1.01f, Champ.damage, 3);             // one combo: +1%
            s.Do("hold a", "wait 0.6", "release a", "wait 0.5");      // A, then B at 3 ×
            // With one combo damage is 11.615: A's hit drops to 11, and B at 3 × gives 34.845,
            // which drops to 34. So 49 − 11 − 34 = 4 hp remain.
            Assert.Equal(49 - 11 - 34, siege.hp);
        }
    }

    [Fact]
    public void ShopBuffsTurnStatsOnAndTimedOnesOff()
    {
        using (var s = Stage(_ => { Card.AcquireGold(260); Player.instance.AcquireGem(Credit.Gem(3)); }))
        {
            OpenShop(s);
            Hit(Champ, 50);
            s.Do("tap Buy ruby_crystal", "tap Purchase Accept");
            Assert.Equal(240, Champ.maxHp);
            Assert.Equal(190, Champ.hp);                             // healed by the increase only
            Hit(Champ, 100);
            s.Do("tap Buy health_potion", "tap Purchase Accept", "press posion");
            Assert.Equal(162, Champ.hp);                             // 30% of 240 at once
            s.Do("tap Buy shield_potion", "tap Purchase Accept", "press posion");
            s.Do("tap Buy elixir", "tap Purchase Accept", "press posion");
            Assert.Equal(13f, Champ.damage, 3);
            // The shield potion blocks the hit.
            Assert.False(Hit(Champ, 10));
            s.Do("tap Buy boots", "tap Purchase Accept", "tap Store Close");
            var x = X;
            s.Do("hold right", "wait 1", "release right");
            Assert.InRange(X - x, 5.6f, 5.95f);                      // 5 × 1.15
            s.Do("wait 4.1");
            Assert.True(Hit(Champ, 10));                             // the 5 s shield is gone
            var off = s.Do("wait 15.5");
            Assert.Equal(10f, Champ.damage, 3);                      // and the 20 s elixir
            Assert.Contains("- HUD/UI_Stage/Buffs/UI_Buff(Clone)", off);
            // Only the permanent buffs remain, in the order they were bought.
            Assert.Equal(new[] { "ruby_crystal", "boots" }, Champ.buffs.Select(b => b.id));
        }
    }

    [Fact]
    public void SkillBArmsOnlyWhenReadyAndHeldLongEnough()
    {
        using (var s = Stage())
        {
            var charge = Find<Champion>().GetComponentsInChildren<Animator>().Single(a => a.name.StartsWith("Charge Animator"));
            // Releasing before the hold is long enough fires no B and leaves its gauge full.
            Assert.DoesNotContain("[sound] charged", s.Do("hold a", "wait 0.3", "release a"));
            Assert.Equal(1f, Champ.skill_B.guage.value);
            s.Do("hold a", "wait 0.3");
            Assert.Equal(1, charge.GetInteger("Charge State"));
            Assert.Contains("[sound] charged", s.Do("wait 0.3"));
            Assert.Equal(2, charge.GetInteger("Charge State"));
            s.Do("release a");
            Assert.Equal(0, charge.GetInteger("Charge State"));
            // Releasing an armed B fires it and empties the gauge.
            Assert.Equal(0f, Champ.skill_B.guage.value, 2);
            Champ.skill_B.Charge(5.9f);                              // not quite ready
            // When the gauge is not full, even a 0.8 s hold does not arm B.
            Assert.DoesNotContain("[sound] charged", s.Do("hold a", "wait 0.8", "release a"));
            Assert.Equal(0, charge.GetInteger("Charge State"));
        }
    }

    [Fact]
    public void NoAdDisablesTheAdRevivalAndAnEventStageHasNone()
    {
        using (var s = Stage())
        {
            s.Do("ad notready");
            Hit(Champ, Champ.hp);
            var dialog = s.Do("step");
            Assert.Contains("Revive Ad [button, disabled]", dialog);
            Assert.Contains("No Ad \"no ad available\"", dialog);
            Assert.Contains("Revive Coin [button, disabled]", dialog);  // no gold for Bronze's 50
            Assert.Contains("GameOver Panel", s.Do("tap Revive Exit"));
            s.Do("ad ready", "tap GameOver Exit");
            // An event stage starts with 0 lives, so its first death goes straight to game over.
            StageManager.StartEventStage(Tier.Bronze, "jinx", "event_my_1");
            Assert.Contains("scene: Stage_event_my_1", s.Do("wait 3"));
            Assert.Equal(0, Run.life);
            Hit(Champ, Champ.hp);
            var over = s.Do("step");
            Assert.Contains("GameOver Panel", over);
            Assert.DoesNotContain("Revive Title", over);
        }
    }

    [Fact]
    public void MapProgressRisesAsTheChampionAdvances()
    {
        using (var s = Stage())
        {
            var stage = Find<Stage>();
            var last = stage.progress;
            foreach (var x in new[] { 30f, 60f })
            {
                WalkTo(s, x);
                Assert.True(stage.progress > last, $"progress {stage.progress} at x {X} after {last}");
                last = stage.progress;
            }
            // By x 60 on this map the progress lies between 0.3 and 0.7.
            Assert.InRange(last, 0.3f, 0.7f);
        }
    }

    [Fact]
    public void MapProgressKeepsRisingAfterTheJungle()
    {
        using (var s = Stage())
        {
            JunglePlatformSet jungle = null;
            WalkUntil(s, () => (jungle = Find<JunglePlatformSet>()) != null && X >= jungle.transform.position.x + 12);
            s.Do("wait 1.6");
            var grump = Find<Grump>();
            // Strike takes all of the grump's hp, so the camp is cleared without attacking.
            Strike(grump, grump.hp);
            WalkTo(s, jungle.transform.position.x + 2);
            s.Do("wait 1.6");
            var stage = Find<Stage>();
            var before = stage.progress;
            WalkTo(s, X + 15);
            s.Do("step");
            // Progress has to keep rising after the jungle's detour and pass 0.6.
            Assert.True(stage.progress > before && stage.progress > 0.6f, $"progress {stage.progress} after {before}");
        }
    }

    [Fact]
    public void KillsDropCoinsAtTheTiersRate()
    {
        using (var s = StageAt(Tier.Diamond))
        {
            var target = Spawn("meleeminion", 9);
            // 200 kill notices on one target; at Diamond's 0.3 rate about 60 coins drop, and the
            // range 40 to 80 allows for chance.
            for (int i = 0; i < 200; i++) Champ.NotifyKill(target);
            Assert.InRange(Run.gold, 40, 80);                        // Diamond: 0.3 of the kills
            Assert.Contains("[sound] coin", s.Do("step"));
        }
    }

    [Fact]
    public void RetryStartsAFreshRunFromTheStartTierCappedAtPlatinum()
    {
        using (var s = StageAt(Tier.Diamond))
        {
            // The 1000-damage kill gives a score, so the reset to 0 after the retry can be seen.
            Strike(Spawn("meleeminion", 3), 1000);
            Hit(Champ, Champ.hp);
            s.Do("tap Revive Ad", "wait 3.2");
            Hit(Champ, Champ.hp);
            s.Do("tap Revive Exit");
            var retry = s.Do("tap GameOver Retry", "wait 3");
            // A retry from Diamond starts at Platinum, the start cap, with a fresh score and two
            // lives.
            Assert.Contains("[analytics] START] jinx_Platinum", retry);
            Assert.Contains("Tier Name \"Platinum\"", retry);
            Assert.Equal(0, Run.score);
            Assert.Equal(2, Run.life);
            Assert.Equal(Tier.Platinum, Run.startTier);
            Assert.Equal(Tier.Diamond, Card.tier);                   // the ended run was credited
        }
    }

    [Fact]
    public void MagnetPullsItemsWithinTheUpgradesRadius()
    {
        using (var s = Stage(_ => Upgrade("magnetic", 5, Tier.Silver)))   // radius 5 × 0.6
        {
            // Five levels at 0.6 give radius 3. The coin at (1.5, 2.4) is about 2.83 away and is
            // pulled in; the one at (3.5, 1.5) is about 3.81 away and stays.
            var near = Drop(ItemTable.GetCoin(), 1.5f, 2.4f);
            var far = Drop(ItemTable.GetCoin(), 3.5f, 1.5f);
            Assert.Contains("[sound] coin_get", s.Do("wait 1"));
            Assert.False(near.gameObject.activeSelf);
            Assert.True(far.gameObject.activeSelf);
            Assert.Equal(1, Run.gold);
        }
    }
}
