/*
 * Base class for store entries. It holds the id and the price parsed from text, and looks up
 * display strings through Translator by id.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public abstract class StoreItem
{
    public string id { get; private set; }
    public Credit price { get; private set; }

    public StoreItem(string id, string price)
    {
        this.id = id;
        this.price = Credit.Parse(price);
    }

    public string GetName()
    {
        return Translator.GetText(id);
    }

    public virtual string GetContent()
    {
        return Translator.GetText(id + "_content");
    }

    public virtual string GetOwnerScript()
    {
        var count = 1;
        // Random.Range with ints excludes the maximum, so with count 1 the key is always
        // "store_owner_script_0".
        var str = "store_owner_script_" + UnityEngine.Random.Range(0, count);

        return Translator.GetText(str);
    }

    public abstract void Purchased(Champion champion);
}
