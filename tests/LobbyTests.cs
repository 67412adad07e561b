/*
 * Drives the lobby (StoreScene) through a Session: each test boots one, sends it tap, wait, set
 * and other commands through Do, and asserts on the text Do prints and on Screen's snapshot of
 * what is shown. Game state is also set or read directly through Player.instance, the champion
 * cards, PlayerPrefs and FileManager between commands, so the next command sees it. Tests that
 * check what is kept hold on to the session's folder and open a second Session on it, which models
 * a restart with the same save. SaveQuest writes the QUEST save in the shape the quest chain reads
 * back, so a test can put the chain at any quest id and progress before the next boot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The lobby's features, each driven through the StoreScene the host builds.</summary>
public class LobbyTests
{
    /// <summary>Boots on the folder (fresh if null) and goes from the title to the lobby.</summary>
    public static Session Lobby(string folder = null)
    {
        // A null folder gives a fresh save; passing an earlier session's folder reloads whatever
        // that session wrote.
        var s = new Session(folder);
        // The waits let the title appear and the scene change finish. The assert fails the calling
        // test at once if the lobby was not reached, so every caller can assume StoreScene is
        // loaded.
        Assert.Contains("scene: StoreScene", s.Do("wait 1", "tap pressAnyKey", "wait 2"));
        return s;
    }

    /// <summary>What is on screen now, one "path description" a line, as the host's diff prints it.</summary>
    public static string Screen() => string.Join("\n", ScreenView.Snapshot().Select(e => e.path + " " + e.desc));

    /// <summary>
    /// These properties look the card up on each access, so after a second Session they read the
    /// newly loaded profile rather than the one that was closed.
    /// </summary>
    static ChampionCard Jinx => Player.instance.GetChampion("jinx");
    static ChampionCard Yi => Player.instance.GetChampion("masteryi");

    /// <summary>Writes the quest chain's save (tag QUEST) as the game does, e.g. after a run.</summary>
    public static void SaveQuest(int id, int progress)
    {
        // The nesting matches how the save is read back in the quest test: the id sits at the top
        // level under "quest id" and the progress under "save data".
        var json = new JSONObject();
        json["save data"] = new JSONObject();
        json["save data"]["currentProgress"] = new JSONObject(progress);
        json["quest id"] = new JSONObject(id);
        // It is saved under the QUEST tag, so a later Session on the same folder starts the chain
        // at this quest and progress.
        FileManager.SaveData("QUEST", json);
    }

    [Fact]
    public void AFirstRunAsksForThePhonePermissionOnce()
    {
        // A fresh save shows the permission message before the title.
        using (var s = new Session())
        {
            Assert.Contains("message/messageText \"Allow access to phone state", Screen());
            // Closing the message with the permission granted logs the analytics event and moves
            // on to the title.
            var granted = s.Do("tap btn_close");
            Assert.Contains("[analytics] READ_PERMISSION", granted);
            Assert.Contains("scene: TitleScene", granted);
            Assert.DoesNotContain("messageText", Screen());
            // After a restart the message stays away, so it is asked for only once per save.
            Assert.DoesNotContain("messageText", s.Do("restart"));
        }
        using (var s = new Session())
        {
            // With "permission deny" the request fails, so closing logs the denial and no
            // analytics event, and the question is still not asked again after a restart.
            var denied = s.Do("permission deny", "tap btn_close");
            Assert.Contains("READ_PHONE_STATE denied", denied);
            Assert.DoesNotContain("[analytics] READ_PERMISSION", denied);
            Assert.DoesNotContain("messageText", s.Do("restart"));
        }
    }

    [Fact]
    public void StartGoesFromTitleToLobbyAndKeepsTheProfile()
    {
        string folder;
        using (var s = Lobby())
        {
            folder = s.folder;
            // Gems, a Silver record and gold are given in code. The taps then spend them through
            // the UI: one damage upgrade, the next skin, and an accepted gem ad.
            Player.instance.AcquireGem(Credit.Gem(7));
            Jinx.NewRecord(Tier.Silver, 900);
            Jinx.AcquireGold(400);
            s.Do("step", "tap upgrade_damage/purchaseButton", "tap btn_right", "tap btn_buy", "tap purchaseDialog/btn_accept",
                "tap adGemButton", "tap askAdDialog/dialog/btn_accept");
        }
        using (var s = Lobby(folder))
        {
            // The 7 gems given plus 12 from the ad, which pays 10 plus Silver's bonus as the ad
            // test shows.
            Assert.Equal(7 + 12, (int)Player.instance.gem);
            Assert.Equal(Tier.Silver, Jinx.tier);
            // 400 gold less 50 for the first damage level and 300 for the firecracker skin leaves
            // 50.
            Assert.Equal(400 - 50 - 300, (int)Jinx.gold);
            Assert.Equal(1, Jinx.upgrades["damage"].level);
            Assert.True(Jinx.skins[1].isPurchased);
            Assert.Equal(900, Jinx.highScore);
            // After the reload the screen shows the same values as the model, and the bought skin
            // is still equipped.
            var screen = Screen();
            Assert.Contains("gemText \"19\"", screen);
            Assert.Contains("scoreText \"Score 900\"", screen);
            Assert.Contains("adGemButton [button, disabled]", screen);   // the ad cooldown is kept
            Assert.Contains("selectedSkinImage <ch_full_jinx_firecracker>", screen);
        }
    }

    [Fact]
    public void SelectingAChampionShowsItsPanel()
    {
        using (var s = Lobby())
        {
            Jinx.NewRecord(Tier.Silver, 1234);
            // The starting-tier pref is written so that returning to Jinx shows Silver in the tier
            // picker.
            PlayerPrefs.SetInt("STARING_TIER_JINX", (int)Tier.Silver);
            var yi = s.Do("tap card_masteryi");
            Assert.Contains("[sound] select", yi);
            Assert.Contains("purchasePanel/championName \"Master Yi\"", yi);
            // Yi's panel lists Jinx reaching Silver as a purchase condition, and it shows as
            // cleared because of the record set above.
            Assert.Contains("conditions/jinx(Silver)/check/label \"cleared\"", yi);
            Assert.Contains("skinCard(Clone)[2]/skinImage <ch_full_masteryi_project>", yi);
            // The purchase panel is drawn over his upgrades, skins and start button.
            Assert.Contains("not interactable: under Lobby/champion/purchasePanel", s.Do("tap startButton"));
            var jinx = s.Do("tap card_jinx");
            Assert.Contains("scoreText \"Score 1234\"", jinx);
            Assert.Contains("tierStart/tierText \"Silver\"", jinx);
            // A line starting with "- " is an element the diff reports as gone, so selecting an
            // owned champion removes the purchase panel.
            Assert.Contains("- Lobby/champion/purchasePanel/championName", jinx);
            // The tier box shows the icon for the card's Silver tier.
            Assert.Contains("tierBox/currentTierImage <ui_icon_tier_2>", Screen());
        }
    }

    [Fact]
    public void BuyingAChampionNeedsItsConditionsAndGems()
    {
        using (var s = Lobby())
        {
            // 60 gems cover the price, so the first refusal comes from the unmet condition alone.
            Player.instance.AcquireGem(Credit.Gem(60));
            s.Do("tap card_masteryi");
            Assert.Contains("messageText \"You can't buy this yet.\"", s.Do("tap btn_purchase"));
            s.Do("tap message/btn_close");
            Jinx.NewRecord(Tier.Silver, 0);
            // Once the condition is met, 40 gems are left against a 50-gem price, so the second
            // refusal comes from gems alone. Neither refusal takes any gems.
            Player.instance.SpendGem(20);
            Assert.Contains("You can't buy this yet.", s.Do("tap btn_purchase"));
            s.Do("tap message/btn_close");
            Assert.False(Yi.isPurchased);
            Assert.Equal(40, (int)Player.instance.gem);

            Player.instance.AcquireGem(Credit.Gem(10));
            // At exactly 50 gems the purchase dialog opens with its price instead of the message.
            Assert.Contains("purchaseDialog/creditText/text \"50\"", s.Do("tap btn_purchase"));
            var bought = s.Do("tap purchaseDialog/btn_accept");
            Assert.Contains("card_masteryi/thumbNail <ui_face_masteryi_on>", bought);
            Assert.Contains("- Lobby/champion/purchasePanel/btn_purchase", bought);
            Assert.True(Yi.isPurchased);
            Assert.Equal(Tier.Bronze, Yi.tier);
            // 50 − 50 leaves no gems, and a newly bought champion starts at Bronze.
            Assert.Equal(0, (int)Player.instance.gem);
        }
    }

    [Fact]
    public void UpgradingSpendsGoldAndIsRefusedAtMaxLockedOrShort()
    {
        using (var s = Lobby())
        {
            Jinx.NewRecord(Tier.Silver, 0);
            // 1030 gold pays five magnetic levels costing 1000 in all and leaves the 30 checked
            // below.
            Jinx.AcquireGold(1030);
            s.Do("step");                                     // the buttons follow on the next frame
            for (int i = 0; i < 5; i++)
                Assert.Contains("[sound] upgrade", s.Do("tap upgrade_magnetic/purchaseButton"));
            Assert.Equal(5, Jinx.upgrades["magnetic"].level);
            Assert.Equal(30, (int)Jinx.gold);
            var screen = Screen();
            Assert.Contains("upgrade_magnetic/maxImage/label \"MAX\"", screen);
            Assert.Contains("goldText \"30\"", screen);
            // At max level, below the unlock tier (posion needs Gold) and short of gold (50 > 30).
            Assert.Contains("not interactable", s.Do("tap upgrade_magnetic/purchaseButton"));
            Assert.Contains("not interactable", s.Do("tap upgrade_posion/purchaseButton"));
            Assert.Contains("not interactable", s.Do("tap upgrade_damage/purchaseButton"));
            // The handler itself refuses too, whatever the button shows.
            Assert.Contains("Can't Purchase magnetic", s.Do("call upgrade_magnetic LevelUp"));
            Assert.Contains("Can't Purchase posion", s.Do("call upgrade_posion LevelUp"));
            Assert.Contains("Can't Purchase damage", s.Do("call upgrade_damage LevelUp"));
            // Neither the disabled buttons nor the direct LevelUp calls changed any level or the
            // gold.
            Assert.Equal(5, Jinx.upgrades["magnetic"].level);
            Assert.Equal(0, Jinx.upgrades["posion"].level + Jinx.upgrades["damage"].level);
            Assert.Equal(30, (int)Jinx.gold);
        }
    }

    [Fact]
    public void SkinsAreBoughtWithGoldOrGemsAndOnlyABoughtOneIsEquipped()
    {
        using (var s = Lobby())
        {
            // 300 gold is exactly the firecracker skin's price, so buying it leaves 0.
            Jinx.AcquireGold(300);
            Assert.Contains("[sound] flip", s.Do("tap btn_right"));
            s.Do("tap btn_buy");
            var bought = s.Do("tap purchaseDialog/btn_accept");
            Assert.Contains("[sound] skin_purchased", bought);
            Assert.Contains("selectedSkinImage <ch_full_jinx_firecracker>", bought);
            Assert.Equal(0, (int)Jinx.gold);
            // The equipped skin is stored under skin_jinx as its index, so 1 is firecracker.
            Assert.Equal(1, PlayerPrefs.GetInt("skin_jinx"));

            // Mafia costs 30 gems: refused with none, then bought with gems.
            s.Do("tap btn_right");
            // With no gems, Mafia's 30-gem price is refused with a message, and the equipped skin
            // does not move to the unbought one.
            Assert.Contains("You can't buy this yet.", s.Do("tap btn_buy"));
            s.Do("tap message/btn_close");
            Assert.Contains("selectedSkinImage <ch_full_jinx_firecracker>", Screen()); // not equipped
            Assert.Equal(1, PlayerPrefs.GetInt("skin_jinx"));
            Player.instance.AcquireGem(Credit.Gem(30));
            s.Do("tap btn_buy");
            Assert.Contains("[sound] skin_purchased", s.Do("tap purchaseDialog/btn_accept"));
            Assert.True(Jinx.skins[2].isPurchased);
            Assert.Equal(0, (int)Player.instance.gem);
            // Buying a skin equips it at once, so the index becomes 2.
            Assert.Equal(2, PlayerPrefs.GetInt("skin_jinx"));

            // Back to firecracker (bought, so it is equipped), then a stage starts with it.
            s.Do("tap btn_left");
            // Flipping back to a bought skin equips it again, so the stage below loads
            // firecracker.
            Assert.Equal(1, PlayerPrefs.GetInt("skin_jinx"));
            Assert.Contains("scene: StageScene", s.Do("tap tierStart/startButton", "wait 3"));
            Assert.NotNull(GameObject.Find("Skin firecracker"));         // the skin the champion shows
        }
    }

    [Fact]
    public void TierIsPickedWithinTheChampionsTierAndPlatinumThenAStageStarts()
    {
        using (var s = Lobby())
        {
            Jinx.NewRecord(Tier.Silver, 0);
            s.Do("tap card_jinx");
            // With Jinx at Silver, one step right from Bronze reaches Silver, and a second step is
            // refused because the picker stops at the champion's tier.
            Assert.Contains("tierStart/tierText \"Silver\"", s.Do("tap tierStart/rightButton"));
            Assert.Contains("not interactable", s.Do("tap tierStart/rightButton"));
            Assert.Contains("tierStart/tierText \"Bronze\"", s.Do("tap tierStart/leftButton"));
            // At Master the picker still stops at Platinum, three steps from Bronze, so the cap is
            // the lower of the champion's tier and Platinum.
            Jinx.NewRecord(Tier.Master, 0);
            s.Do("tap card_jinx", "tap tierStart/rightButton", "tap tierStart/rightButton", "tap tierStart/rightButton");
            Assert.Contains("tierStart/tierText \"Platinum\"", Screen());
            Assert.Contains("not interactable", s.Do("tap tierStart/rightButton"));
            s.Do("tap tierStart/leftButton");
            // Starting at Gold logs the start, loads the stage at that tier and stores Gold as
            // Jinx's starting tier.
            var started = s.Do("tap tierStart/startButton", "wait 3");
            Assert.Contains("[analytics] START] jinx_Gold", started);
            Assert.Contains("scene: StageScene", started);
            Assert.Contains("Tier Name \"Gold\"", started);
            Assert.Equal((int)Tier.Gold, PlayerPrefs.GetInt("STARING_TIER_JINX"));
        }
    }

    [Fact]
    public void AdsRewardGemsAndGoldThenCoolDown()
    {
        using (var s = Lobby())
        {
            // "ad notready" disables both ad buttons, and tapping a disabled button is refused.
            var off = s.Do("ad notready");
            Assert.Contains("adGemButton [button, disabled]", off);
            Assert.Contains("adGoldButton [button, disabled]", off);
            Assert.Contains("not interactable", s.Do("tap adGemButton"));
            s.Do("ad ready");
            Jinx.NewRecord(Tier.Silver, 0);

            // A failed ad grants nothing and starts no cooldown.
            s.Do("ad fail", "tap adGemButton");
            Assert.Contains("-> Failed", s.Do("tap askAdDialog/dialog/btn_accept"));
            Assert.Equal(0, (int)Player.instance.gem);
            // "ad finish" makes later ads complete, and closing the reward message left by the
            // failure clears the way for the next tap.
            s.Do("ad finish", "tap adRewardMessage/panel/btn_close");

            Assert.Contains("creditText/text \"12\"", s.Do("tap adGemButton"));   // 10 + Silver
            var gem = s.Do("tap askAdDialog/dialog/btn_accept");
            Assert.Contains("gemText \"12\"", gem);
            // The gem ad's cooldown shows 29:59 right after the reward, just under 30 minutes. The
            // gold ad's below shows 09:59, just under 10.
            Assert.Contains("adGemButton [button, disabled]", gem);
            Assert.Contains("adGemTimeText \"29:59\"", gem);
            Assert.Contains("not interactable", s.Do("tap adGemButton"));

            s.Do("tap adRewardMessage/panel/btn_close", "tap adGoldButton");
            var gold = s.Do("tap askAdDialog/dialog/btn_accept");
            Assert.Contains("goldText \"60\"", gold);                             // Silver's ad gold
            Assert.Contains("adGoldTimeText \"09:59\"", gold);
            Assert.Equal(60, (int)Jinx.gold);
            Assert.Equal(12, (int)Player.instance.gem);

            // An accepted dialog no longer holds the back button: back closes the message, then asks to leave.
            Assert.Contains("Do you really want to leave?", s.Do("back", "back"));
        }
    }

    [Fact]
    public void QuestIsReadClaimedAndItsNextQuestsEventStageStarts()
    {
        string folder;
        using (var s = Lobby()) { folder = s.folder; s.Do("press Backslash"); }   // the debug key completes it
        using (var s = Lobby(folder))
        {
            // On the next boot the quest button's flag marks the completed quest as waiting to be
            // claimed.
            Assert.Contains("questButtonFlag/label \"!\"", Screen());
            var list = s.Do("tap btn_quest");
            Assert.Contains("quest(Clone)[1]/titleText \"First Hunt\"", list);
            Assert.Contains("quest(Clone)[1]/canClearBorder <ui_border_clear>", list);
            // The condition text colours the count, the monster name and the progress; 5/5 is the
            // finished count.
            Assert.Contains("quest(Clone)[1]/conditionText \"Jinx: Defeat <color=white>5</color> <color=white>Melee Minion</color> <color=white>(5/5)</color>\"", list);
            Assert.Contains("questDetail/stateText \"Complete!\"", list);
            Assert.Contains("questDetail/clearButton [button]", list);
            // Tapping the quest opens its speech panel; after the wait the script's first line
            // shows, and it is then skipped.
            Assert.Contains("speechPanel/skipButton \"Skip\"", s.Do("tap quest(Clone)"));
            Assert.Contains("Welcome to the Rift, summoner!", s.Do("wait 5"));
            s.Do("tap skipButton");

            Assert.Contains("\"Claim the quest reward?\"", s.Do("tap clearButton"));
            // Accepting logs quest 101, plays the reward sound, and moves the detail on to the
            // next quest, Training Grounds, which has an event stage.
            var claimed = s.Do("tap dialogs/dialog/btn_accept");
            Assert.Contains("[analytics] QUEST] 101", claimed);
            Assert.Contains("[sound] bling", claimed);
            Assert.Contains("questDetail/titleText \"Training Grounds\"", claimed);
            Assert.Contains("questDetail/btn_eventStage \"Event stage\" [button]", claimed);
            for (int i = 0; i < 3; i++) s.Do("wait 10", "tap btn_next");       // quest 102's script
            Assert.Contains("quest(Clone)[1]/stagetutorial/label \"Start the quest's stage from its detail.\"", s.Do("wait 1"));
            // Jinx had no gold on this fresh save, so the 100 comes from claiming. The new quest
            // id is both in memory and written to the QUEST save.
            Assert.Equal(100, (int)Jinx.gold);
            Assert.Equal(102, QuestManager.instance.mainQuest.id);
            Assert.Equal(102, (int)FileManager.LoadData("QUEST")["quest id"].i);

            // The event stage asks for confirmation and, once accepted, loads its own scene rather
            // than StageScene.
            Assert.Contains("\"Go to <color=white>[Training Grounds]</color>?\"", s.Do("tap btn_eventStage"));
            Assert.Contains("scene: Stage_tutorial", s.Do("tap dialogs/dialog/btn_accept", "wait 3"));
        }
    }

    [Fact]
    public void QuestTierStageStartsTheQuestsChampion()
    {
        using (var s = Lobby())
        {
            Jinx.NewRecord(Tier.Silver, 0);
            // Another champion selected in the lobby; quest 101 is Jinx's.
            s.Do("tap card_masteryi", "tap btn_quest", "tap btn_tierStage/tierStartButton/rightButton");
            var started = s.Do("tap btn_tierStage/tierStartButton/startButton", "wait 3");
            // The run starts as quest 101's champion, Jinx, at the picked Silver tier rather than
            // as the selected Yi, and nothing printed mentions an error.
            Assert.DoesNotContain("error", started);
            Assert.Contains("[analytics] START] jinx_Silver", started);
            Assert.Contains("scene: StageScene", started);
        }
    }

    [Fact]
    public void SettingsAreKeptAndPromptsShowOnceAndBackAsksBeforeQuitting()
    {
        string folder;
        using (var s = Lobby())
        {
            folder = s.folder;
            // The update notice is shown on the first lobby visit.
            Assert.Contains("updateNotice/contextText", Screen());
            s.Do("tap updateNotice/btn_accept", "tap btn_setting");
            // The slider value 0.456 is shown rounded to 46%.
            Assert.Contains("musicText \"46%\"", s.Do("set musicSlider 0.456"));
            Assert.Contains("soundText \"20%\"", s.Do("set soundSlider 0.2"));
            s.Do("set shakeToggle off");
            Assert.Equal(0, PlayerPrefs.GetInt("CAMERA_SHAKE"));
            // Changing the language redraws labels at once: index 1 gives that language's label
            // and index 0 brings English back.
            Assert.Contains("btn_quest \"퀘스트\"", s.Do("set languageDropdown 1"));
            Assert.Contains("btn_quest \"Quest\"", s.Do("set languageDropdown 0"));
            Jinx.NewRecord(Tier.Gold, 0);                                 // first clear above Silver
        }
        // Booting by hand rather than through Lobby keeps the printed output of the way in, which
        // is where the music starts.
        using (var s = new Session(folder))
        {
            var lobby = s.Do("wait 1", "tap pressAnyKey", "wait 2");
            Assert.Contains("[music] bgm_ui 0.14", lobby);                // 0.3 scaled by 46%
            // The update notice is shown only once, and the rate prompt appears in its place
            // because of the Gold record set above.
            Assert.DoesNotContain("updateNotice", Screen());
            Assert.Contains("ratePrompt/contextText \"Enjoying the game? Please rate us on the store!\"", Screen());
            var rated = s.Do("tap ratePrompt/btn_accept");
            Assert.Contains("OpenURL: market://details?id=YOUR_PACKAGE_ID", rated);
            // Accepting opens the store page and logs a MARKET event for the gold clear.
            Assert.Contains("[analytics] MARKET] gold clear {flag=True}", rated);
            var settings = s.Do("tap btn_setting");
            Assert.Contains("musicSlider [slider 0.46 of 0..1]", settings);
            Assert.Contains("soundText \"20%\"", settings);
            Assert.Contains("shakeToggle \"Camera shake\" [toggle off]", settings);

            // Closing the settings and pressing back asks before leaving. Rejecting keeps the app
            // running, and a second back asks again.
            Assert.Contains("\"Do you really want to leave?\"", s.Do("tap settingWindow/btn_close", "back"));
            Assert.DoesNotContain("application quit", s.Do("tap dialogs/dialog/btn_reject"));
            Assert.Contains("\"Do you really want to leave?\"", s.Do("back"));
            Assert.Contains("application quit", s.Do("tap dialogs/dialog/btn_accept"));
        }
        // After being accepted once, the rate prompt does not come back on the next boot.
        using (var s = Lobby(folder))
            Assert.DoesNotContain("ratePrompt", Screen());
    }

    [Fact]
    public void LobbyTutorialsFollowTheQuestChain()
    {
        string folder;
        using (var s = Lobby())
        {
            folder = s.folder;
            Assert.Contains("nameText \"Poro\"", Screen());            // quest 101's script
            for (int i = 0; i < 3; i++) s.Do("wait 10", "tap btn_next");
            Assert.Contains("questTutorial/label \"Your quest is here: tap the quest button.\"", s.Do("wait 1"));
            // TUTORIAL still reads 0 after the script and its pointer.
            Assert.Equal(0, PlayerPrefs.GetInt("TUTORIAL"));
            Jinx.NewRecord(Tier.Bronze, 0);                               // a first new tier
            // Quest 101 is saved at 5, its full count (5/5 in the quest list test), so the next
            // boot finds it ready to claim.
            SaveQuest(101, 5);
        }
        using (var s = Lobby(folder))
        {
            var lobby = Screen();
            // With the script already read, no speech is shown, and the new Bronze record brings
            // up the tier-select tutorial.
            Assert.DoesNotContain("speechText", lobby);
            Assert.Contains("tutorialPanel/tierSelectObject", lobby);
            Assert.Contains("rewardTutorial/label \"Clear the quest to take its reward.\"", s.Do("tap btn_quest"));
            // Closing it removes the panel and stores TIER_SELECT as Cleared.
            Assert.Contains("- Lobby/champion/storeTutorial/tutorialPanel/tierSelectObject", s.Do("tap btn_clearTutorial"));
            Assert.Equal((int)StoreTutorial.State.Cleared, PlayerPrefs.GetInt(StoreTutorial.TIER_SELECT));
        }
    }
}
