/*
 * Singleton asset of upgrade definitions and a price ladder. Lookups scan upgradeDatas by id and
 * throw if none matches. Main upgrades draw their max level and price from upgradePrices and their
 * value from a shared step; other upgrades use their own fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sirenix.OdinInspector;

public class UpgradeTable : SingletonScriptableObject<UpgradeTable> {
	[TableList]
	[SerializeField]
	private List<UpgradePrice> upgradePrices;
	[TableList]
	[SerializeField]
    private List<UpgradeData> upgradeDatas;

	[SerializeField]
	private float mainUpgradeValueStep = 0.015f;

	public static IEnumerable<string> GetUpgradeIds() {
		return instance.upgradeDatas.Select(u => u.id);
	}

	public static Tier GetUnLocktier(string upgradeId) {
		return GetUpgradeData(upgradeId).unlockTier;
	}

	public static int GetUpgradeMaxLevel(string upgradeId) {
		UpgradeData d = GetUpgradeData(upgradeId);
		if (d.isMainUpgrade) {
			return instance.upgradePrices.Last().dstLevel;
		} else {
			return d.maxLevel;
		}
	}

	public static UpgradeData GetUpgradeData(string upgradeId) {
		foreach (UpgradeData d in instance.upgradeDatas) {
			if (d.id == upgradeId) {
				return d;
			}
		}
		throw new Exception("Can't Find " + upgradeId);
	}

	public static float GetUpgradeValue(string upgradeId, int level) {
		UpgradeData d = GetUpgradeData(upgradeId);
		if (d.isMainUpgrade) {
			// For example, level 10 with a step of 0.015 gives 0.15.
			return instance.mainUpgradeValueStep * level;
		} else {
			return d.value * level;
		}
	}

	public static int GetUpgradePrice(string upgradeId, int level) {
		UpgradeData d = GetUpgradeData(upgradeId);
		if (d.isMainUpgrade) {
            // Takes the first tier whose dstLevel reaches level; with tiers 5 and 10, level 7 uses
            // tier 10's price.
            return instance.upgradePrices.Where(p => level <= p.dstLevel).First().price;
		} else {
			// The price is linear: initialPrice 100, priceStep 20 and level 3 give 160.
			return d.initialPrice + d.priceStep * level;
		}
	}

	public struct UpgradePrice {
		[TableColumnWidth(100)]
		public int dstLevel;
		public int price;
	}
}
