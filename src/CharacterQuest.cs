/*
 * Completes a one-step quest once the quest's champion card has been purchased. Initialize listens
 * to the card's OnPurchased event and also checks isPurchased right away, so a card bought before
 * the quest existed completes it at once; OnPurchased sets progress to 1 and drops its own
 * subscription.
 */
using UnityEngine;

public class CharacterQuest : Quest {
    public CharacterQuest() : base(1, Quest.ButtonType.None) {
    }
    protected override void Initialize() {
        Player.instance.GetChampion(championId).OnPurchased += OnPurchased;
        if (Player.instance.GetChampion(championId).isPurchased) {
            OnPurchased();
        }
        OnClear += () => {
            Player.instance.GetChampion(championId).OnPurchased -= OnPurchased;
        };
    }
    public override string GetCondition() {
        TransString trans = new TransString(base.GetCondition());
        trans.AddParam("champion id", () => Translator.GetText(championId));
        return trans;
    }
    private void OnPurchased() {
        currentProgress = 1;
        Player.instance.GetChampion(championId).OnPurchased -= OnPurchased;
    }
}
