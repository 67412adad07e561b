using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RandomBuffStoreItem : StoreItem
{
    IEnumerable<string> buffIds;
    List<Buff> buffs;

    Buff currentBuff;
    TransString script;

    public RandomBuffStoreItem(string id, string price, IEnumerable<string> buffIds)
        : base(id, price)
    {
        this.buffIds = buffIds;

        this.buffs = new List<Buff>();
        foreach (var buffId in buffIds)
        {
            buffs.Add(new Buff(buffId, "random buff"));
        }

        // The owner line resolves buff_name lazily, so it names whichever buff was rolled most
        // recently.
        this.script = new TransString(Translator.GetText("store_owner_random buff"));
        this.script.AddParam("buff_name", () => { return currentBuff.GetName(); });
    }

    public bool HasCurrentBuff()
    {
        return currentBuff != null;
    }

    public override string GetOwnerScript()
    {
        return script;
    }

    /// <summary>
    /// The old buff is removed before rolling, and the roll excludes it unless it is the only one.
    /// With two or more buffs, a re-roll therefore always changes the buff.
    /// </summary>
    public override void Purchased(Champion champion)
    {
        if (currentBuff != null)
        {
            champion.RemoveBuff(currentBuff);
        }

        currentBuff = buffs.Where(buff => buff != currentBuff || buffs.Count == 1).Random();
        champion.AddBuff(currentBuff);
    }
}
