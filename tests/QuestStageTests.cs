using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The quest stages: the tutorial, the event stage, arrive triggers and speeches.</summary>
public class QuestStageTests
{
    /// <summary>A lobby whose quest chain is at questId (saved as the game saves it), seeded.</summary>
    static Session QuestLobby(int questId)
    {
        var s = LobbyTests.Lobby();
        LobbyTests.SaveQuest(questId, 0);
        Assert.Contains("scene: StoreScene", s.Do("restart", "wait 1", "tap pressAnyKey", "wait 2"));
        Assert.Equal(questId, QuestManager.instance.mainQuest.id);
        Random.InitState(9);
        return s;
    }

    /// <summary>The quest's stage, started from its detail in the lobby's quest list.</summary>
    static string StartQuestStage(Session s) =>
        s.Do("tap btn_quest", "tap btn_eventStage", "tap dialogs/dialog/btn_accept", "wait 3");

    /// <summary>Reads a script of n lines to its end: each line typed out, then Next.</summary>
    static string Talk(Session s, int lines)
    {
        var said = "";
        for (int i = 0; i < lines; i++) said += s.Do("wait 2", "tap Speech Next");
        return said + s.Do("wait 1");
    }

    /// <summary>Repeats the lines until the output holds what, at most n times.</summary>
    static string Until(Session s, string what, int n, params string[] lines)
    {
        var said = "";
        for (int i = 0; i < n && !said.Contains(what); i++) said += s.Do(lines);
        return said;
    }

    static int SavedProgress => (int)FileManager.LoadData("QUEST")["save data"]["currentProgress"].i;

    [Fact]
    public void TutorialTeachesEachButtonWithItsMinionThenClearsTheQuest()
    {
        using (var s = QuestLobby(102))
        {
            var start = StartQuestStage(s);
            Assert.Contains("scene: Stage_tutorial", start);
            Assert.Contains("Map Progress [slider 0 of 0..1]", start);
            Assert.Contains("Speech Text \"Welcome to the training grounds!\"", start);
            Assert.Contains("Tutorial Speech \"Move with the arrows, jump with the jump button\"", start);
            Assert.DoesNotContain("Attack Button", start);
            Assert.DoesNotContain("Ultimate Button", start);
            Assert.Contains("not interactable: HUD/GamePad/Attack Button is hidden", s.Do("press a"));
            var placed = Object.FindObjectOfType<TutorialStage>().GetComponentsInChildren<Monster>(true);
            Monster mage = placed.Single(m => m.name == "MageMinion"), melee = placed.Single(m => m.name == "MeleeMinion"), siege = placed.Single(m => m.name == "SiegeMinion");
            Assert.False(mage.gameObject.activeSelf || melee.gameObject.activeSelf || siege.gameObject.activeSelf);
            Talk(s, 3);

            // attack: the mage, the champion held during the speech.
            Assert.Contains("\"A mage minion! Tap the attack button to fire.\"", s.Do("hold right", "wait 3", "release right"));
            Assert.True(mage.gameObject.activeSelf);
            var x = Champion.instance.transform.position.x;
            s.Do("hold right", "wait 0.5", "release right");
            Assert.Equal(x, Champion.instance.transform.position.x);
            Assert.Contains("+ HUD/GamePad/Attack Button [button]", Talk(s, 2));

            // skill: the mage's death brings the melee, which one charged skill kills; no new button.
            var skill = Until(s, "Speech Text", 10, "press a", "wait 0.5");
            Assert.Contains("Tutorial Speech \"Hold attack, then release to use your charged skill\"", skill);
            Assert.True(melee.gameObject.activeSelf);
            Assert.DoesNotContain("Button", Talk(s, 2));

            // ultimate: the melee's death brings the siege, which one ultimate kills.
            var ultimate = s.Do("hold a", "wait 1", "release a", "wait 2");
            Assert.Contains("\"When the ultimate gauge is full, press the ultimate button!\"", ultimate);
            Assert.True(melee.isDead);
            Assert.True(siege.gameObject.activeSelf);
            Assert.Contains("+ HUD/GamePad/Ultimate Button [button]", Talk(s, 2));

            // The siege's death clears the stage: quest progress saved, back to the lobby.
            var clear = s.Do("press u", "wait 3");
            Assert.Equal(1, QuestManager.instance.mainQuest.currentProgress);
            Assert.Equal(1, SavedProgress);
            var lobby = s.Do("wait 4");
            Assert.Contains("[analytics] STAGE_END] jinx_Bronze", clear + lobby);
            Assert.Contains("scene: StoreScene", lobby);
            Assert.Contains("btn_quest/questButtonFlag/label \"!\"", lobby);
            Assert.Contains("questDetail/stateText \"Complete!\"", s.Do("tap btn_quest"));
        }
    }

    [Fact]
    public void EventStageEndsAtTheFirstDeathAndClearsWhenEveryMonsterIsKilled()
    {
        using (var s = QuestLobby(109))
        {
            Assert.Contains("scene: Stage_event_my_1", StartQuestStage(s));
            var dead = s.Do("hold right", "wait 2", "release right", "wait 40");
            Assert.Contains("[analytics] GAME_OVER] masteryi_Bronze", dead);
            Assert.Contains("GameOver Retry [button]", dead);
            Assert.DoesNotContain("Revive", dead);
            Assert.Contains("scene: StoreScene", s.Do("tap GameOver Exit"));
            Assert.Equal(0, QuestManager.instance.mainQuest.currentProgress);

            Assert.Contains("scene: Stage_event_my_1", StartQuestStage(s));
            var monsters = Object.FindObjectOfType<Stage_event_my_1>().GetComponentsInChildren<Monster>(true);
            var tutorial = Quest.Generate(102);                      // another quest stage's quest
            int killed = 0;
            foreach (var m in monsters) m.OnDead += () => killed++;
            s.Do("hold right", "press u");
            var run = Until(s, "scene: StoreScene", 80, "press a", "wait 0.4");
            Assert.Equal(6, killed);
            Assert.DoesNotContain("GAME_OVER", run);
            Assert.Contains("scene: StoreScene", run);
            Assert.Equal(1, QuestManager.instance.mainQuest.currentProgress);
            Assert.Equal(0, tutorial.currentProgress);
            Assert.Equal(1, SavedProgress);
        }
    }

    [Fact]
    public void ArriveTriggerFiresOnceAndTheSpeechGoesOnWithNextOrEndsWithSkip()
    {
        using (var s = QuestLobby(102))
        {
            StartQuestStage(s);
            // A tap while a line is typed shows it whole; the next tap goes on to the next line.
            s.Do("tap Speech Next", "wait 0.3");
            var whole = s.Do("tap Speech Next");
            Assert.Contains("\"Use the arrow buttons to move and the jump button to leap.\"", whole);
            Assert.DoesNotContain("ui_dialog_4", whole);
            var next = s.Do("tap Speech Next", "wait 2");
            Assert.Contains("[sound] ui_dialog_4", next);
            Assert.Contains("Speaker Name \"Jinx\"", next);
            Assert.Contains("no active button named Speech Skip", s.Do("tap Speech Skip")); // not skippable here
            Assert.Contains("- HUD/SpeechDialog/Speech Panel/Speech Next", s.Do("tap Speech Next", "wait 1"));

            // The champion walks onto the trigger at x 12: the "attack" event, once.
            var trigger = GameObject.Find("Arrive attack");
            Assert.Contains("\"A mage minion! Tap the attack button to fire.\"", s.Do("hold right", "wait 3", "release right"));
            Assert.False(trigger.activeSelf);
            Assert.True(Champion.instance.isInvinsible);
            // Skip (the dialog's skip action) still runs the speech's end: the button, the release.
            var skipped = s.Do("call SpeechDialog Skip");
            Assert.Contains("- HUD/SpeechDialog/Speech Panel/Speech Text", skipped);
            Assert.Contains("+ HUD/GamePad/Attack Button [button]", skipped);
            Assert.False(Champion.instance.isInvinsible);
            var x = Champion.instance.transform.position.x;
            var back = s.Do("hold left", "wait 1.5", "release left");
            Assert.True(Champion.instance.transform.position.x < x);             // released
            Assert.DoesNotContain("Speech Text", back + s.Do("hold right", "wait 1.5", "release right"));

            // An end callback that floats the next script leaves it on screen.
            SpeechDialog.FloatScript("nothing", () => SpeechDialog.FloatScript("stage_tutorial_attack"));
            s.Do("wait 2", "tap Speech Next", "wait 1");
            Assert.Contains("SpeechDialog/Speech Panel/Speech Text", LobbyTests.Screen());
        }
    }

    [Fact]
    public void SpeechLinesSplitIntoSpeakerAndTextAndALineWithoutSpeakerHasNone()
    {
        using (new Session())
        {
            var script = SpeechTable.GetSpeechScript("stage_tutorial_attack");
            Assert.Equal(new[] { "poro", "jinx" }, script.speechs.Select(x => x.id));
            Assert.Equal("Now we're talking!", script.speechs[1].text);
            Assert.Equal(SpeechScript.Position.Right, script.positions["jinx"]);
            // An untranslated script comes back as its key: one line, no speaker.
            var plain = SpeechTable.GetSpeechScript("nothing").speechs.Single();
            Assert.Equal("", plain.id);
            Assert.Equal("script_nothing", plain.text);
        }
    }
}
