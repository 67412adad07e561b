/*
 * Models a champion skin as a product paid for with a credit tied to its champion, optionally
 * granting a buff. Default skins start owned and get no price. Purchasing marks the skin owned and
 * spends the price through the player. The save data is only the owned flag.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class ChampionSkin : Product , ISave
{
	[ShowInInspector]
	public bool isPurchased
	{
		get;
		private set;
	}
	public string championId 
	{
		get;
		private set;
	}

	public Buff buff 
	{
		get;
		private set;
	}
	public bool hasBuff
	{
		get;
		private set;
	}

	private Credit price;
	private Player player;
	private ChampionSkinData data;

	public ChampionSkin(Player player, string championId, ChampionSkinData data) : base(data.skinId)
	{
		this.player = player;
		this.data = data;
		this.championId = championId;

		this.hasBuff = data.hasBuff;

		if(data.hasBuff)
		{
			this.buff = new Buff(data.buffId);
		}

		if(data.isDefaultSkin)
		{
			isPurchased = true;
		}
		else
		{
			// Only non-default skins get a price. Default skins start owned, so CanPurchased
			// short-circuits before it reads price.
			price = Credit.Parse(data.price);
		}

		OnPurchased += delegate
		{
			isPurchased = true;
			player.SpendCredit(price, championId);
		};
	}

	/// <summary>
	/// Name and content text keys are prefixed with the champion id, so the same skin id can have
	/// different text for each champion.
	/// </summary>
	public override string GetName()
	{
		return Translator.GetText(championId + "_" + id);
	}
	public override string GetContent()
	{
		return Translator.GetText(championId + "_" + contentId);
	}
	public override bool CanPurchased()
	{
		return !isPurchased && player.HasCredit(price, championId);
	}
	public bool HasBuff()
	{
		return data.hasBuff;
	}
	public override Credit GetPrice()
	{
		return price;
	}

	public string GetIdentifier()
	{
		return id;
	}

	public JSONObject ToSaveData()
	{
		return new JSONObject(isPurchased);
	}

	public void FromSaveData(JSONObject json)
	{
		isPurchased = json.b;
	}
}
