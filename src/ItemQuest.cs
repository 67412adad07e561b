/*
 * Counts chance-based item drops from kills of one monster type, up to maxCount. When a tier stage
 * at or above tierLimit loads for the quest's champion, it shows the quest panel and listens to
 * the champion's kills. Each kill of monsterId rolls against rate and may add one to progress.
 * Clearing removes the stage-load subscription.
 */
using UnityEngine;

public class ItemQuest : Quest {
    private Stage stage;
    private readonly string monsterId;
    private TransString content;
    private int count;
    private int maxCount;
    private float rate;
    private string itemId;
    public ItemQuest(string monsterId, string itemId, int maxCount, float rate) :
        base(maxCount, Quest.ButtonType.TierStage) {
        this.monsterId = monsterId;
        this.itemId = itemId;
        this.maxCount = maxCount;
        this.rate = rate;
    }
    protected override void Initialize() {
        // Built here rather than in the constructor because base.GetCondition reads the quest
        // type, which Generate assigns only after construction.
        this.content = new TransString(base.GetCondition());
        this.content.AddParam("monster id", () => Translator.GetText(monsterId).Fill("white"));
        this.content.AddParam("item id", () => Translator.GetText(itemId).Fill("white"));
        this.content.AddParam("count", () => (maxCount.ToString()).Fill("white"));

        StageManager.OnLoadStage += OnLoadStage;
        OnClear += () => {
            StageManager.OnLoadStage -= OnLoadStage;
        };
    }
    public override string GetCondition() {
        return content;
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
        // Stops at maxProgress, so extra kills never push progress past the goal.
        if (currentProgress == maxProgress) return;

        // rate works as a probability: with rate 0.25 roughly one qualifying kill in four adds
        // progress, and a rate of 0 never does.
        float rand = UnityEngine.Random.Range(0f, 1f);
        if (rand < rate) {
            currentProgress += 1;
        }
    }
}
