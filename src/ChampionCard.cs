/*
 * Models one champion as a purchasable product with its own gold wallet, tier, upgrades, skins and
 * unlock conditions, and saves and loads them through ISave. The constructor builds upgrades and
 * skins from tables and forwards their change events, along with gold changes, to the base Update,
 * so listeners receive a single OnUpdate. Purchase conditions are built only when the player
 * raises OnInitializeChampions, because each condition looks up another champion. Tier changes go
 * through the tier setter, which fires OnUpdateTier for dependent conditions. NewRecord raises the
 * tier after a play and logs an analytics event.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChampionCard : Product, ISave
{
	/// <summary>
	/// Tracks whether another champion has reached a required tier. It listens to that champion's
	/// OnUpdateTier only while not cleared and stops listening once cleared.
	/// </summary>
	public class PurchaseCondition
	{
		private Player player;
		private ChampionCardData.PurchaseConditionData data;
		private ChampionCard targetChampion;

		public PurchaseCondition(Player player, ChampionCardData.PurchaseConditionData data)
		{
			this.player = player;
			this.data = data;
			// The target champion must already exist in the player, which is why these objects are
			// created only after OnInitializeChampions.
			this.targetChampion = player.GetChampion(championId);
			this.isCleared = tier <= targetChampion.tier;
			if(!isCleared)
			{
				targetChampion.OnUpdateTier += CheckClearFlag;
			}
		}

		public event Action OnClear;

		public Tier tier
		{
			get
			{
				return data.tier;
			}
		}
		public string championId
		{
			get
			{
				return data.championId;
			}
		}
		public bool isCleared
		{
			get;
			private set;
		}
		/// <summary>
		/// Runs on each tier change of the target champion. OnClear is raised on every call,
		/// cleared or not. If the new tier is still below the required one, isCleared stays false
		/// but OnClear still fires, so listeners should read isCleared.
		/// </summary>
		private void CheckClearFlag(Tier tier)
		{
			isCleared = this.tier <= tier;
			if(isCleared)
			{
				targetChampion.OnUpdateTier -= CheckClearFlag;
			}
			if (OnClear != null)
			{
				OnClear();
			}
		}
	}

	public event Action<Tier> OnUpdateTier;

	[ShowInInspector]
	private Credit gold_;
	public Credit gold
	{
		get
		{
			return gold_;
		}
		set
		{
			gold_ = value;
		}
	}

	private Tier tier_;
	[ShowInInspector]
	public Tier tier
	{
		get
		{
			return tier_;
		}
		// Every assignment, including the one in FromSaveData, notifies tier listeners first and
		// then raises the product-wide OnUpdate.
		set
		{
			tier_ = value;
			if (OnUpdateTier != null)
			{
				OnUpdateTier(tier_);
			}
			Update();
		}
	}

	public Dictionary<string, Upgrade> upgrades
	{
		get;
		private set;
	}
	[ShowInInspector]
	public int highScore
	{
		get;
		private set;
	}

	public List<ChampionSkin> skins
	{
		get;
		private set;
	}

	[ShowInInspector]
	public bool isPurchased
	{
		get;
		private set;
	}

	public List<PurchaseCondition> purchaseConditions
	{
		get;
		private set;
	}

	private Credit price;
	private Player player;
	private ChampionCardData data;

	public ChampionCard(Player player, ChampionCardData data) : base(data.id)
	{
		this.data = data;
		this.player = player;

		gold = Credit.Gold(0);
		// Any change to this card's gold re-raises the card's OnUpdate.
		gold.OnUpdate += Update;
		// The purchase price is in gems, built from the data's price.
		price = Credit.Gem(data.price);

		upgrades = new Dictionary<string, Upgrade>();
		foreach(string id in UpgradeTable.GetUpgradeIds())
		{
			Upgrade upgrade = new Upgrade(this, id);
			upgrade.OnUpdate += Update;
			upgrades.Add(id, upgrade);
		}

		skins = new List<ChampionSkin>();
		foreach(ChampionSkinData skinData in ChampionSkinTable.GetSkinDatas(data.id))
		{
			skins.Add(new ChampionSkin(player, data.id, skinData));
		}

		// Conditions reference other champions, so they are built on this event, and the handler
		// unsubscribes itself after one run.
		player.OnInitializeChampions += InitializePurchaeConditions;

		if (data.isDefaultChampion)
		{
			isPurchased = true;
		}

		// Runs inside Product.Purchase after CanPurchased has passed. It marks the card purchased
		// and sets the tier to Bronze, which fires the tier events. It then spends the gem price.
		OnPurchased += delegate
		{
			isPurchased = true;
			tier = Tier.Bronze;
			player.SpendGem((int) GetPrice());
		};
	}

	public Credit adGold
	{
		get
		{
			return Credit.Gold(TierTable.GetAdGold(tier));
		}
	}
	public TimeSpan remainingAdGoldTime
	{
		get
		{
			return player.remainingAdGoldTime;
		}
	}
	/// <summary>
	/// Shows a rewarded video. On success it adds the tier-based ad gold to this card and records
	/// the ad with the player, then calls OnSuccess. OnFail is passed straight to AdManager.
	/// </summary>
	public void AdGold(Action OnSuccess = null, Action OnFail = null)
	{
		AdManager.Show
		(
			"rewardedVideo", 
			() => 
			{
				gold.Acquire(adGold);
				player.AdGold();
				if (OnSuccess != null)
				{
					OnSuccess();
				}
			}, 
			OnFail
		);
	}
	public bool CanAdGold()
	{
		return player.CanAdGold() && isPurchased;
	}
	/// <summary>
	/// Bronze is always playable; any other tier requires this card's tier to be at least that
	/// high.
	/// </summary>
	public bool CanStart(Tier tier)
	{
		return tier == Tier.Bronze || this.tier >= tier;
	}

	/// <summary>
	/// Only skins that both carry a buff and are owned contribute. The query is lazy, so it
	/// reflects ownership at the time it is enumerated.
	/// </summary>
	public IEnumerable<Buff> GetBuffs()
	{
		return skins.Where(skin => skin.hasBuff && skin.isPurchased).Select(skin => skin.buff);
	}
	private void InitializePurchaeConditions()
	{
		purchaseConditions = new List<PurchaseCondition>();
		foreach(ChampionCardData.PurchaseConditionData purchaseCondition in data.purchaseConditions)
		{
			purchaseConditions.Add(new PurchaseCondition(player, purchaseCondition));
		}
		player.OnInitializeChampions -= InitializePurchaeConditions;
	}
	public override Credit GetPrice()
	{
		return price;
	} 
	/// <summary>
	/// Only a tier above the current one updates the tier, the store prompts and the analytics
	/// event. highScore keeps the maximum regardless of tier. The event reads the upgrades keyed
	/// damage, hp and cooltime, so those ids must exist in UpgradeTable or the dictionary lookup
	/// throws.
	/// </summary>
	public void NewRecord(Tier tier, int score)
	{
		if (this.tier < tier)
		{
			StoreTutorial.TryStartTutorial("TIER_SELECT");
			// Above Silver, store flags are written to PlayerPrefs. The second write keeps any
			// existing value and stores 1 when the key is absent.
			if(Tier.Silver < tier)
			{
				PlayerPrefs.SetString("STORE EVENT SENDER", "gold clear");
				PlayerPrefs.SetInt("GO ANDROID STORE", PlayerPrefs.GetInt("GO ANDROID STORE", 1));
			}
			this.tier = tier;
			string eventType = string.Format("Arrive] {0}_{1}", id, tier);
			var eventVariables = new Dictionary<string, object>();
			eventVariables.Add("play time", Player.instance.GetElapsedTimeAsMinute());
			eventVariables.Add("damage", upgrades["damage"].level);
			eventVariables.Add("hp", upgrades["hp"].level);
			eventVariables.Add("cooltime", upgrades["cooltime"].level);
			Analytics.CustomEvent(eventType, eventVariables);
		}
		highScore = Mathf.Max(score, highScore);
	}
	public void AcquireGold(int gold)
	{
		this.gold.Acquire(gold);
	}
	public void SpendGold(int gold)
	{
		this.gold.Spend(gold);
	}
	/// <summary>
	/// Checks the conditions directly from data rather than through the PurchaseCondition objects,
	/// so it works even before those objects are built.
	/// </summary>
	public override bool CanPurchased()
	{
		if (isPurchased)
		{
			return false;
		}

		foreach (ChampionCardData.PurchaseConditionData purchaseCondition in data.purchaseConditions)
		{
			string championId = purchaseCondition.championId;
			Tier tier = purchaseCondition.tier;
			if (player.GetChampion(championId).tier < tier)
			{
				return false;
			}
		}

		return player.CanPurchase(this);
	}
	/// <summary>
	/// Compares the integer values of the upgrade price and the card's gold; equal amounts pass.
	/// </summary>
	public bool CanUpgrade(Upgrade upgrade)
	{
		return (int) upgrade.GetPrice() <= (int) gold;
	}
	/// <summary>
	/// Returns false without spending when gold is short; the only change made here is spending
	/// gold.
	/// </summary>
	public bool Upgrade(Upgrade upgrade)
	{
		if (!CanUpgrade(upgrade))
		{
			return false;
		}

		gold.Spend((int) upgrade.GetPrice());
		return true;
	}

	public string GetIdentifier()
	{
		return id;
	}

	public JSONObject ToSaveData()
	{
		var json = new JSONObject();
		json["tier"] = new JSONObject((int) tier);
		json["isPurchased"] = new JSONObject(isPurchased);
		// Gold is written twice: once through AddISave and once as a plain integer under the key
		// "gold".
		json.AddISave(gold);
		json["gold"] = new JSONObject((int) gold);
		json["upgrades"] = upgrades.ToSaveData();
		json["skins"] = skins.ToSaveData();
		json["high score"] = new JSONObject(highScore);
		return json;
	}

	public void FromSaveData(JSONObject json)
	{
		// Reads the same keys that ToSaveData writes. Assigning tier goes through the setter, so
		// tier events and OnUpdate fire during load.
		tier = (Tier)(int) json["tier"].i;
		isPurchased = json["isPurchased"].b;
		// Gold is restored from the whole object, matching the AddISave entry.
		gold.Assigned(json);
		
		upgrades.RecoveryFromSaveData(json["upgrades"]);
		skins.RecoveryFromSaveData(json["skins"]);
		highScore = (int) json["high score"].i;
	}
}
