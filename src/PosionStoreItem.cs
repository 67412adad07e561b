/*
 * Potion store entry. ItemStore sets hasDuring to true for Posion rows and to false for
 * ImmediatePosion rows.
 */
using UnityEngine;

public class PosionStoreItem : StoreItem
{
    private Buff dataBuff;
    public bool hasDuring { get; private set; }

    public PosionStoreItem(string id, bool hasDuring, string price)
        : base(id, price)
    {
        dataBuff = new Buff(id);
        this.hasDuring = hasDuring;
    }

    public Buff GetBuff()
    {
        // Returns a new Buff on each call, while dataBuff is used only for the content text.
        return new Buff(id);
    }

    public override string GetContent()
    {
        return dataBuff.GetContent();
    }

    public override void Purchased(Champion champion)
    {
        champion.AcquirePosionItem(this);
    }
}
