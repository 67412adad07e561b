/*
 * Base class for purchasable items. It holds an id and a derived "_content" key for translated
 * text, and exposes OnPurchased and OnUpdate events that subclasses hook to apply a purchase and
 * report changes.
 */
using System;
using UnityEngine;

public abstract class Product
{
	public event Action OnUpdate;
	public event Action OnPurchased;
	public abstract Credit GetPrice();
	public abstract bool CanPurchased();

	public string id
	{
		get;
		private set;
	}
	protected string contentId;

	public Product(string id)
	{
		this.id = id;
		this.contentId = id + "_content";
	}

	public virtual string GetName()
	{
		return Translator.GetText(id);
	}
	public virtual string GetContent()
	{
		return Translator.GetText(contentId);
	}
	/// <summary>
	/// Logs an error and returns false when CanPurchased fails. Otherwise it raises OnPurchased,
	/// where the subclasses shown apply the purchase, and then OnUpdate.
	/// </summary>
	public bool Purchase()
	{
		if(!CanPurchased())
		{
			Debug.LogError("Can't Purchase " + id);
			return false;
		}
		if(OnPurchased != null)
		{
			OnPurchased();
		}
		if (OnUpdate != null)
		{
			OnUpdate();
		}
		return true;
	}
	protected void Update()
	{
		if(OnUpdate != null)
		{
			OnUpdate();
		}
	}
}
