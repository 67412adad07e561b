/*
 * Completes when the quest's champion clears any tier stage at or above tierLimit. The same three
 * checks gate both handlers: a qualifying stage load shows the in-game quest panel, and a
 * qualifying clear sets progress to the goal. OnClear removes both subscriptions.
 */
using UnityEngine;

public class TierClearQuest : Quest {
    public TierClearQuest() : base(1, Quest.ButtonType.TierStage) {
    }
    protected override void Initialize() {
        StageManager.OnLoadStage += TryGenerateInGameQuestPanel;
        StageManager.OnClearStage += CheckFlag;
        OnClear += () => {
            StageManager.OnLoadStage -= TryGenerateInGameQuestPanel;
            StageManager.OnClearStage -= CheckFlag;
        };
    }
    public override string GetCondition() {
        TransString trans = new TransString(base.GetCondition());
        trans.AddParam("tier", () => Translator.GetText(tierLimit.ToString()));
        return trans;
    }
    private void TryGenerateInGameQuestPanel(Stage stage) {
        if (!(stage is TierStage)) return;
        TierStage tierStage = (TierStage) stage;
        // Tiers compare by enum order, so any tier above the limit also counts.
        if (tierStage.tier < tierLimit) return;
        if (stage.champion.id != championId) return;
        GenerateInGamePanel();
    }
    private void CheckFlag(Stage stage) {
        if (!(stage is TierStage)) return;
        TierStage tierStage = (TierStage) stage;
        if (tierStage.tier < tierLimit) return;
        if (stage.champion.id != championId) return;
        currentProgress = maxProgress;
    }
}
