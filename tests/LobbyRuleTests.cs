/*
 * xUnit tests for the rules under the lobby, run in lobby sessions that keep their save files in a
 * folder which a second session can reopen. They cover parsing and spending credits, a champion's
 * purchase condition tied to the other champion's tier, loading an older save into the current
 * layout, and saving and paying out quest progress. The reopened sessions check that changes made
 * in the first one were saved.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the lobby rests on: credits, purchase conditions, saves, quest progress.</summary>
public class LobbyRuleTests
{
    /// <summary>
    /// Shortcuts to the two champion cards and the gem count of the current Player.instance, read
    /// fresh on each use.
    /// </summary>
    static ChampionCard Jinx => Player.instance.GetChampion("jinx");
    static ChampionCard Yi => Player.instance.GetChampion("masteryi");
    static int Gem => Player.instance.gem;

    [Fact]
    public void CreditsParseFromPricesAndRefuseToOverspend()
    {
        using (LobbyTests.Lobby())
        {
            // A price is a number followed by a credit word; the word's case does not matter.
            var price = Credit.Parse("120 Gold");
            Assert.Equal(Credit.Type.Gold, price.type);
            Assert.Equal(120, (int)price);
            Assert.Equal(Credit.Type.Gem, Credit.Parse("30 gem").type);
            Assert.Equal(30, (int)Credit.Parse("Price: 30  gem"));    // words around, spaces between
            // A word without a number parses to null.
            Assert.Null(Credit.Parse("gold"));
            // Going below zero and mixing gems with gold both throw.
            Assert.ThrowsAny<Exception>(() => Credit.Gem(3) - Credit.Gem(5));
            Assert.ThrowsAny<Exception>(() => Credit.Gem(3) + Credit.Gold(1));

            Player.instance.AcquireGem(Credit.Gem(3));
            // A refused spend leaves the 3 gems as they were.
            Assert.False(Player.instance.SpendGem(5));
            Assert.Equal(3, Gem);
            // Gold is the named champion's own.
            Jinx.AcquireGold(300);
            // Jinx has the 300 gold; Master Yi has none, and gems are a separate balance.
            Assert.True(Player.instance.HasCredit(Credit.Gold(300), "jinx"));
            Assert.False(Player.instance.HasCredit(Credit.Gold(1), "masteryi"));
            Assert.False(Player.instance.HasCredit(Credit.Gem(4), "jinx"));
        }
    }

    [Fact]
    public void PurchaseConditionFollowsTheOtherChampionsTierAndABuySpendsOnce()
    {
        string folder;
        using (var s = LobbyTests.Lobby())
        {
            folder = s.folder;
            var condition = Yi.purchaseConditions.Single();
            Player.instance.AcquireGem(Credit.Gem(120));
            // Bronze is not enough; the condition clears only once Jinx records Silver.
            Jinx.NewRecord(Tier.Bronze, 0);
            Assert.False(condition.isCleared);
            Assert.False(Yi.Purchase());
            Jinx.NewRecord(Tier.Silver, 0);
            Assert.True(condition.isCleared);
            Assert.True(Yi.Purchase());
            Assert.False(Yi.Purchase());
            // 120 gems less the purchase leaves 70; the second Purchase is refused and spends
            // nothing.
            Assert.Equal(70, Gem);
            // A newly bought champion starts at Bronze.
            Assert.Equal(Tier.Bronze, Yi.tier);
        }
        // Reopening the same folder loads what the first session saved.
        using (LobbyTests.Lobby(folder))
        {
            // A saved tier meets the condition from the start.
            Assert.True(Yi.purchaseConditions.Single().isCleared);
            Assert.True(Yi.isPurchased);
            Assert.Equal(70, Gem);
        }
    }

    [Fact]
    public void AnOlderSaveIsUpgradedToTheCurrentVersionOnLoad()
    {
        string folder;
        using (var s = LobbyTests.Lobby())
        {
            folder = s.folder;
            // Version 1: no high scores, device id, play time or ad timers yet.
            const string v1 = "{\"data\":{\"champion\":{"
                + "\"jinx\":{\"tier\":2,\"isPurchased\":true,\"gold\":150,\"upgrades\":{\"damage\":3},\"skins\":{\"normal\":true,\"firecracker\":true}},"
                + "\"masteryi\":{\"tier\":0,\"isPurchased\":false,\"gold\":0,\"upgrades\":{},\"skins\":{\"normal\":true}}},"
                + "\"gem\":25},\"version\":1}";
            // The text is written where the game loads its Data save, with the game's save
            // password, as if an older build had saved it.
            ES2.Save(v1, "data.txt?tag=Data&encrypt=true&password=" + LobbyScenes.SavePassword);
        }
        using (LobbyTests.Lobby(folder))
        {
            Assert.Equal(25, Gem);
            // The version 1 value tier 2 loads as Silver, and gold, upgrades and skins carry over
            // as they were.
            Assert.Equal(Tier.Silver, Jinx.tier);
            Assert.Equal(150, (int)Jinx.gold);
            Assert.Equal(3, Jinx.upgrades["damage"].level);
            Assert.True(Jinx.skins[1].isPurchased);
            // Fields that version 1 lacks start at zero.
            Assert.Equal(0, Jinx.highScore);
            Assert.Equal(0f, Player.instance.elapsedTime);
            // The ad timers start at the load, not a cooldown away.
            Assert.InRange(Player.instance.remainingAdGemTime.TotalMinutes, -1, 0);
            var saved = FileManager.LoadData("Data");
            // Loading rewrites the save at the current version, with the device id and a zero high
            // score added.
            Assert.Equal(LobbyScenes.SaveVersion, (int)saved["version"].i);
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, saved["data"]["id"].str);
            Assert.Equal(0, (int)saved["data"]["champion"]["jinx"]["high score"].i);
        }
    }

    [Fact]
    public void QuestProgressIsSavedUnderQuestAndAClearPaysAndMovesOn()
    {
        string folder;
        // The first session saves quest 103 with no progress; the second loads it from the same
        // folder.
        using (var s = LobbyTests.Lobby()) { folder = s.folder; LobbyTests.SaveQuest(103, 0); }
        using (LobbyTests.Lobby(folder))
        {
            var quest = QuestManager.instance.mainQuest;
            Assert.Equal(103, quest.id);
            // Clear on a quest that cannot yet be cleared pays nothing and keeps the same quest.
            quest.Clear();                                   // not done yet: nothing happens
            Assert.Equal(0, Gem);
            Assert.Same(quest, QuestManager.instance.mainQuest);

            Jinx.NewRecord(Tier.Bronze, 0);
            Jinx.AcquireGold(50);
            // A Bronze record, 50 gold and one damage upgrade bought bring quest 103 to a state
            // where it can be cleared.
            Assert.True(Jinx.upgrades["damage"].Purchase());
            Assert.True(quest.CanClear());
            var saved = FileManager.LoadData("QUEST");
            Assert.Equal(103, (int)saved["quest id"].i);
            // The progress is already saved under QUEST, with the quest id and the current
            // progress count.
            Assert.Equal(1, (int)saved["save data"]["currentProgress"].i);

            quest.Clear();
            // Clearing pays 10 gems and moves the main quest on to 104, which is saved at once.
            Assert.Equal(10, Gem);
            Assert.Equal(104, QuestManager.instance.mainQuest.id);
            Assert.Equal(104, (int)FileManager.LoadData("QUEST")["quest id"].i);
        }
        using (LobbyTests.Lobby(folder))
        {
            Assert.Equal(104, QuestManager.instance.mainQuest.id);
            Assert.Equal(10, Gem);                           // the gem reward was saved too
        }
    }
}
