/*
 * Shared game data types: buff settings, store item entries, flag-based target tags, buff kinds
 * and rank tiers.
 */
using Sirenix.OdinInspector;
using System;

[Serializable]
public struct BuffData {
	public string buffId;
	public bool hasDefaultName;
	public BuffType type;
	public float value;
	public bool hasDuring;
	[ShowIf("hasDuring", true)]
	public float during;
}

public struct StoreItemData {
	public enum ItemType {
		Equipment,
		Posion,
		RandomBuff,
		ImmediatePosion
	}

	public string id;
	public ItemType type;
	public string price;
}

/// <summary>
/// Values are powers of two, so targets combine with bitwise OR; for example, Champion | Monster
/// equals 3.
/// </summary>
[Flags]
public enum TargetTags {
	None = 0,
	Champion = 1,
	Monster = 1 << 1,
	Ground = 1 << 2
}

public enum BuffType {
	Damage,
	Hp,
	Speed,
	Cooltime,
	Posion,
	Coin,
    Invinsible,
    Heal
}

public enum Tier {
	UnRanked,
	Bronze,
	Silver,
	Gold,
	Platinum,
	Diamond,
	Master,
	Challenger
}
