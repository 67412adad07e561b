/*
 * One-step quest that subscribes to no events, so only base Quest members change its progress.
 */
using UnityEngine;

public class LastQuest : Quest {
    public LastQuest() : base(1, Quest.ButtonType.None) {
    }
    protected override void Initialize() {
    }

}
