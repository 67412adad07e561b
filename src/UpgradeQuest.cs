/*
 * Mirrors one upgrade's level as quest progress, completing once that level reaches the target
 * passed in as maxProgress. Initialize looks up the upgrade on the quest's champion, subscribes to
 * its OnUpdate and syncs progress right away, so an already-upgraded card counts at once. OnClear
 * removes the subscription.
 */
using UnityEngine;

public class UpgradeQuest : Quest {
    private string upgradeId;
    private Upgrade upgrade;
    public UpgradeQuest(string upgradeId, int upgradeLevel) : base(upgradeLevel, Quest.ButtonType.None) {
        this.upgradeId = upgradeId;
    }
    protected override void Initialize() {
        upgrade = Player.instance.GetChampion(championId).upgrades[upgradeId];
        upgrade.OnUpdate += OnUpdate;
        OnUpdate();
        OnClear += () => {
            upgrade.OnUpdate -= OnUpdate;
        };
    }
    public override string GetCondition() {
        TransString trans = new TransString(base.GetCondition());
        trans.AddParam("upgrade id", () => (upgrade.GetName()).Fill("white"));
        trans.AddParam("level", () => (maxProgress.ToString()).Fill("white"));
        return trans;
    }
    private void OnUpdate() {
        upgrade = Player.instance.GetChampion(championId).upgrades[upgradeId];
        currentProgress = upgrade.level;
     }
}
