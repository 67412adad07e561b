/*
 * Store portal that builds its item list from ItemStoreTable on Awake and opens the store UI when
 * its event fires. The gem and gold balances are the Credit instances held in
 * StageManager.globalData, so every store and every bound label share and change the same amounts.
 * Purchase checks affordability and one-time equipment ownership, deducts from the matching
 * balance, then lets the item apply itself to the champion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemStore : Portal
{
    private RandomBuffStoreItem randomBuff;

    public Credit gem { get; private set; }
    public Credit gold { get; private set; }
    public List<StoreItem> items { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        this.gem = StageManager.globalData.storeGem;
        this.gold = StageManager.globalData.storeGold;

        OnEvent += _ => UI_ItemStore.Float(this);

        this.items = new List<StoreItem>();
        foreach (var id in ItemStoreTable.GetItemIds())
        {
            var data = ItemStoreTable.GetItemData(id);

            var id_ = data.id;
            var price = data.price;

            StoreItem item;
            switch (data.type)
            {
                case StoreItemData.ItemType.RandomBuff:
                    item = new RandomBuffStoreItem(id_, price, ItemStoreTable.GetRandomBuffIds());
                    // Kept so that ChampionHasRandomBuff can query it. If the table has several
                    // RandomBuff rows, the last one is the one kept.
                    this.randomBuff = (RandomBuffStoreItem)item;
                    break;
                case StoreItemData.ItemType.Equipment:
                    item = new EquipmentStoreItem(id_, price);
                    break;
                case StoreItemData.ItemType.Posion:
                    item = new PosionStoreItem(id_, true, price);
                    break;
                case StoreItemData.ItemType.ImmediatePosion:
                    item = new PosionStoreItem(id_, false, price);
                    break;
                default:
                    // A row whose type has no case stops store construction, with the row's id as
                    // the message.
                    throw new Exception(id);
            }

            items.Add(item);
        }
    }

    public bool CanPurchase(StoreItem item)
    {
        // Both sides convert to int implicitly, so with 50 gold and an 80 gold price, 50 < 80
        // holds and the item is refused.
        if (item.price.type == Credit.Type.Gold && gold < item.price)
        {
            return false;
        }

        if (item.price.type == Credit.Type.Gem && gem < item.price)
        {
            return false;
        }

        // Equipment can be bought only once, and ownership is tracked by id in the global data.
        if (item is EquipmentStoreItem)
        {
            if (IsPurchased(item))
            {
                return false;
            }
        }

        return true;
    }

    public bool IsPurchased(StoreItem item)
    {
        if (!(item is EquipmentStoreItem))
        {
            return false;
        }
        return StageManager.globalData.HasEquipment(item.id);
    }

    public bool ChampionHasPosion()
    {
        return Champion.instance.HasPosionItem();
    }

    public bool ChampionHasRandomBuff()
    {
        return randomBuff.HasCurrentBuff();
    }

    public bool Purchase(StoreItem item)
    {
        if (!CanPurchase(item))
        {
            return false;
        }

        if (item.price.type == Credit.Type.Gold)
        {
            gold.Spend(item.price);
        }

        if (item.price.type == Credit.Type.Gem)
        {
            gem.Spend(item.price);
        }

        item.Purchased(Champion.instance);

        return true;
    }
}
