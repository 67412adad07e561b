/*
 * Counts kills of one monster type by the quest's champion in tier stages at or above tierLimit,
 * up to killCount. Each qualifying stage load shows the quest panel and hooks the champion's
 * OnKill, and matching kills add one. Clearing removes the stage-load subscription.
 */
using UnityEngine;

public class KillQuest : Quest {
    private Stage stage;
    private readonly string monsterId;

    public KillQuest(string monsterId, int killCount) :
        base(killCount, Quest.ButtonType.TierStage) {
        this.monsterId = monsterId;
    }
    protected override void Initialize() {
        StageManager.OnLoadStage += OnLoadStage;
        OnClear += () => {
            StageManager.OnLoadStage -= OnLoadStage;
        };
    }
    public override string GetCondition() {
        TransString trans = new TransString(base.GetCondition());
        trans.AddParam("monster id", () => Translator.GetText(monsterId).Fill("white"));
        trans.AddParam("count", () => maxProgress.ToString().Fill("white"));
        return trans;
    }
    private void OnLoadStage(Stage stage) {
        if (!(stage is TierStage)) return;
        TierStage tierStage = (TierStage) stage;
        if (tierStage.tier < tierLimit) return;
        if (stage.champion.id != championId) return;

        GenerateInGamePanel();
        stage.champion.OnKill += OnKill;
    }
    private void OnKill(IHitableObject target) {
        if (target.GetId() != monsterId) return;
        // Caps progress at maxProgress, so extra kills are ignored.
        if (currentProgress == maxProgress) return;
        currentProgress += 1;
    }
}
