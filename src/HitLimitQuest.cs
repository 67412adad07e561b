/*
 * Tracks a one-step quest won by clearing a tier stage at or above tierLimit with the quest's
 * champion while taking no more than hitLimit hits. OnInitialStart resets the hit count for a new
 * run of that champion. OnLoadStage shows the in-game panel and checker and counts each OnDamaged
 * as a hit. OnClearStage grants full progress if the count is still within the limit. hitStr's
 * current and limit parameters read the live fields, so the checker text stays up to date.
 */
using UnityEngine;

public class HitLimitQuest : Quest {
    private int hitLimit;
    private int currentHit;
    private InGameQuestChecker checker;
    private TransString hitStr;
    public HitLimitQuest(int hitLimit) : base(1, Quest.ButtonType.TierStage) {
        this.hitLimit = hitLimit;
        this.hitStr = new TransString(Translator.GetText("quest_hit_check"));
        hitStr.AddParam("current", () => currentHit);
        hitStr.AddParam("limit", () => hitLimit);
    }
    protected override void Initialize() {
        StageManager.OnLoadStage += OnLoadStage;
        StageManager.OnInitialStart += OnInitialStart;
        StageManager.OnClearStage += OnClearStage;
    }
    public override string GetCondition() {
        TransString trans = new TransString(base.GetCondition());
        trans.AddParam("hit", () => (hitLimit.ToString()).Fill("white"));
        trans.AddParam("tier", () => Translator.GetText(tierLimit.ToString()).Fill(TierTable.GetColor(tierLimit)));
        return trans;
    }
    private void OnInitialStart(StageManager.StageGenerateData genData) {
        if (this.championId != genData.championId) return;
        this.currentHit = 0;
    }
    private void OnLoadStage(Stage stage) {
        if (currentProgress == maxProgress) return;
        if (!(stage is TierStage)) return;
        if (stage.champion.id != championId) return;

        GenerateInGamePanel();

        checker = StaticPrefab<InGameQuestChecker>.instance;
        // State is 1 once cleared, 0 while hits are within the limit and -1 after that: with a
        // limit of 3, the fourth hit switches the checker to the fail text.
        checker.Initialize(() => CanClear() ? 1 : (this.currentHit <= hitLimit ? 0 : -1),
                           () => hitStr);

        stage.champion.OnDamaged += () => {
            ++currentHit;
        };
    }
    private void OnClearStage(Stage stage) {
        if (!(stage is TierStage)) return;
        TierStage tierStage = (TierStage) stage;
        if (tierStage.tier < tierLimit) return;
        if (stage.champion.id != championId) return;
        // Equal counts pass: a limit of 3 with exactly 3 hits still completes the quest.
        if (hitLimit < currentHit) return;

        currentProgress = maxProgress;
    }
}
