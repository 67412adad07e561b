/*
 * Represents an amount of one currency, gold or gem, that can be parsed from price text such as
 * "30 gold", changed in place or combined through operators, and saved as a bare integer. Every
 * assignment to value goes through the property and raises OnUpdate, which keeps UI bound to a
 * shared Credit instance current. The implicit int conversion lets callers compare and spend
 * credits as plain numbers without checking the type.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;

[Serializable]
public class Credit : ISave
{
    /// <summary>
    /// The pattern is unanchored, so the first "number, whitespace, currency word" run anywhere in
    /// the text is matched. Spellings other than the two listed, such as "GOLD", do not match.
    /// </summary>
    const string PriceRegex = @"\d+\s+(gem|gold|Gem|Gold)";

    public enum Type
    {
        None,
        Gold, Gem
    }

    public event Action OnUpdate;

    [ReadOnly]
    public Type type { get; private set; }
    [ShowInInspector]
    private int value_;
    public int value
    {
        get
        {
            return value_;
        }

        set
        {
            value_ = value;

            if (OnUpdate != null)
            {
                OnUpdate();
            }
        }
    }

    /// <summary>
    /// Keys are lowercase, so Parse lowercases the matched word before the lookup.
    /// </summary>
    private static Dictionary<string, Type> typeDictionary = new Dictionary<string, Type>
    {
        { "gem", Type.Gem },
        { "gold", Type.Gold }
    };

    public static bool CanParse(string str)
    {
        var regex = new Regex(PriceRegex);
        return regex.IsMatch(str);
    }

    public static Credit Parse(string str)
    {
        if (!CanParse(str))
        {
            Debug.LogError("Can't Parse " + str);
            return null;
        }
        // For example, "Price 30  Gold" matches "30  Gold", which splits on whitespace to ["30",
        // "Gold"], giving value 30 and, after lowercasing, Type.Gold.
        var strs = Regex.Split(Regex.Match(str, PriceRegex).Value, @"\s+");
        var value = strs[0].ToInt();
        var typeStr = strs[1];

        return new Credit(typeDictionary[typeStr.ToLower()], value);
    }

    public static Credit Gold(int value)
    {
        return new Credit(Type.Gold, value);
    }

    public static Credit Gem(int value)
    {
        return new Credit(Type.Gem, value);
    }

    private Credit(Type type, int value)
    {
        this.type = type;
        // The value is assigned through the property, but no handler can be attached to a new
        // instance yet, so no OnUpdate callback runs here.
        this.value = value;
    }

    public static implicit operator int(Credit credit)
    {
        return credit.value;
    }

    public override string ToString()
    {
        return value.ToString();
    }

    public void Acquire(int value)
    {
        this.value += value;
    }

    public void Spend(int value)
    {
        this.value -= value;
    }

    #region Operator

    public static Credit operator +(Credit c1, Credit c2)
    {
        if (c1.type != c2.type)
        {
            throw new Exception("TypeMisMatch " + c1.type + ", " + c2.type);
        }
        return new Credit(c1.type, c1.value + c2.value);
    }

    /// <summary>
    /// Unlike the other operators, this one changes c1 itself and returns the same instance, so its
    /// listeners see the change.
    /// </summary>
    public static Credit operator ++(Credit c1)
    {
        c1.value += 1;
        return c1;
    }

    public static Credit operator -(Credit c1, Credit c2)
    {
        if (c1.type != c2.type)
        {
            throw new Exception("TypeMisMatch " + c1.type + ", " + c2.type);
        }

        var value = c1.value - c2.value;
        if (value < 0)
        {
            throw new Exception("Credit < 0 ..." + value);
        }

        return new Credit(c1.type, value);
    }

    public static Credit operator +(Credit c, int value)
    {
        return new Credit(c.type, c.value + value);
    }

    public static Credit operator -(Credit c, int value)
    {
        return new Credit(c.type, c.value - value);
    }

    #endregion

    #region ISave
    public string GetIdentifier()
    {
        return type.ToString().ToLower();
    }

    public void FromSaveData(JSONObject json)
    {
        this.value = (int)json.i;
    }

    public JSONObject ToSaveData()
    {
        return new JSONObject(this.value);
    }
    #endregion
}
