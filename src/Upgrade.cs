/*
 * A purchasable per-champion upgrade whose level drives its gold price, effect value and maximum,
 * all looked up in UpgradeTable by id and level. Each purchase calls owner.Upgrade and then raises
 * the level by one. It can be bought only while below max level, unlocked by the owner's tier and
 * allowed by the owner. Only the level is saved.
 */
using System;
using Sirenix.OdinInspector;

[Serializable]
public class Upgrade : Product, ISave {
    private ChampionCard owner;
    private Credit price;

    [ShowInInspector]
    public int level { get; private set; }

    public Upgrade(ChampionCard owner, string id) : base(id) {
        this.owner = owner;

        // owner.Upgrade runs before the increment, so it sees the pre-purchase level.
        OnPurchased += () => {
            owner.Upgrade(this);
            level += 1;
        };
    }
    public override string GetName() {
        return Translator.GetText(id);
    }
    public override string GetContent() {            
        TransString trans = new TransString(Translator.GetText("bf_" + id));
        // GetValue is a fraction shown as a percent: 0.15 displays as 15.
        trans.AddParam("value", () => UnityEngine.Mathf.RoundToInt(GetValue() * 100).ToString().Fill("white"));
        return trans;
    }
    public override Credit GetPrice() {
        return Credit.Gold(UpgradeTable.GetUpgradePrice(id, level));
    }
    public override bool CanPurchased() {
        return !IsMaxLevel() && IsUnlocked() && owner.CanUpgrade(this);
    }
    public bool IsUnlocked() {
        return GetUnlockTier() <= owner.tier;
    }
    public Tier GetUnlockTier() {
        return UpgradeTable.GetUnLocktier(id);
    }
    public float GetValue() {
        return UpgradeTable.GetUpgradeValue(id, level);
    }
    public int GetMaxLevel() {
        return UpgradeTable.GetUpgradeMaxLevel(id);
    }
    public bool IsMaxLevel() {
        return level == GetMaxLevel();
    }

    public string GetIdentifier() {
        return id;
    }

    public JSONObject ToSaveData() { 
        return new JSONObject(level);
    }

    public void FromSaveData(JSONObject json) {
        this.level = (int) json.i;
    }
}
