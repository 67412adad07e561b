/*
 * Completes when the quest's champion clears a tier stage at or above tierLimit within timeLimit
 * seconds of the run's start. OnInitialStart records the start time, OnLoadStage shows the panel
 * and a countdown checker, and OnClearStage sets progress to the goal only if the deadline hasn't
 * passed. The OnClear unsubscription is registered in the constructor, while Initialize adds the
 * subscriptions.
 */
using System;
using UnityEngine;

public class TimeLimitQuest : Quest {
    private int timeLimit;
    private float atStart;
    private InGameQuestChecker checker;

    public TimeLimitQuest(int timeLimit) : base(1, Quest.ButtonType.TierStage) {
        this.timeLimit = timeLimit;
        OnClear += () => {
            StageManager.OnLoadStage -= OnLoadStage;
            StageManager.OnInitialStart -= OnInitialStart;
            StageManager.OnClearStage -= OnClearStage;
        };
    }
    public override string GetCondition() {
        TransString trans = new TransString(base.GetCondition());
        trans.AddParam("time", () => timeLimit);
        trans.AddParam("tier", () => Translator.GetText(tierLimit.ToString()).Fill(TierTable.GetColor(tierLimit)));
        return trans;
    }
    protected override void Initialize() {
        StageManager.OnLoadStage += OnLoadStage;
        StageManager.OnInitialStart += OnInitialStart;
        StageManager.OnClearStage += OnClearStage;
    }
    private void OnInitialStart(StageManager.StageGenerateData genData) {
        if (this.championId != genData.championId) return;
        this.atStart = Time.time;
    }
    private void OnLoadStage(Stage stage) {
        if (currentProgress == maxProgress) return;
        if (!(stage is TierStage)) return;
        if (stage.champion.id != championId) return;

        GenerateInGamePanel();

        checker = StaticPrefab<InGameQuestChecker>.instance;
        // State is 1 once cleared, 0 while time remains and -1 after the deadline.
        checker.Initialize(() => {
            var remainedTime = (atStart + timeLimit) - Time.time;
            if (CanClear()) {
                return 1;
            } else if (0f < remainedTime) {
                return 0;
            }
            else {                    
                return -1;
            }
        },
        () => {
            // Shows the remaining seconds as hh:mm:ss, so 125.4 seconds displays 00:02:05.
            var remainedTime = (atStart + timeLimit) - Time.time;
            var time = TimeSpan.FromSeconds(remainedTime);
            return string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
        });
    }
    private void OnClearStage(Stage stage) {
        if (!(stage is TierStage)) return;
        TierStage tierStage = (TierStage) stage;
        if (tierStage.tier < tierLimit) return;
        if (stage.champion.id != championId) return;
        // A clear exactly at the deadline still counts: with atStart 10 and a 300 second limit, a
        // clear at 310 passes and one at 311 fails.
        if ((atStart + timeLimit) < Time.time) return;

        currentProgress = maxProgress;
    }

}
