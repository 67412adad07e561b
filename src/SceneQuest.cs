/*
 * Completes a one-step quest when a QuestStage whose stageId matches this quest's is cleared. It
 * listens to StageManager.OnClearStage until OnClear removes the handler, and GetCondition fills
 * the scene id parameter with the translated stage name in brackets.
 */
using UnityEngine;

public class SceneQuest : Quest {
    public string stageId { get; private set; }
    public SceneQuest(string stageId) : base(1, Quest.ButtonType.EventStage) {
        this.stageId = stageId;
    }
    protected override void Initialize() {
        StageManager.OnClearStage += CheckFlag;
        OnClear += () => {
            StageManager.OnClearStage -= CheckFlag;
        };
    }
    public override string GetCondition() {
        TransString trans = new TransString(base.GetCondition());
        trans.AddParam("scene id", () => ("[" + Translator.GetText(stageId) + "]").Fill("white"));
        return trans;
    }
    private void CheckFlag(Stage stage) {
        if (!(stage is QuestStage)) return;
        QuestStage questStage = (QuestStage) stage;
        if (questStage.stageId != this.stageId) return;
        currentProgress = 1;
    }
}
