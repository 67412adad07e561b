/*
 * Store entry that sells an equipment buff built from its id and shows that buff's description as
 * its content.
 */
using UnityEngine;

public class EquipmentStoreItem : StoreItem
{
    private Buff buff;

    public EquipmentStoreItem(string id, string price)
        : base(id, price)
    {
        buff = new Buff(id);
    }

    public Buff GetBuff()
    {
        return buff;
    }

    public override string GetContent()
    {
        return buff.GetContent();
    }

    public override void Purchased(Champion champion)
    {
        StageManager.AddEquipment(GetBuff(), id);
    }
}
