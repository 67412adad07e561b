/*
 * Exposes the coin and potion sprites and the gem, coin and potion prefabs stored on the shared
 * instance; each getter returns the stored asset itself.
 */
using UnityEngine;

public class ItemTable : SingletonScriptableObject<ItemTable>
{
    [Header("Sprite")]
    [SerializeField]
    private Sprite coinSprite;

    [SerializeField]
    private Sprite posionSprite;

    [Header("Prefab")]
    [SerializeField]
    private Gem gem;

    [SerializeField]
    private Coin coin;

    [SerializeField]
    private Posion posion;

    public static Gem GetGem()
    {
        return instance.gem;
    }

    public static Coin GetCoin()
    {
        return instance.coin;
    }

    public static Posion GetPosion()
    {
        return instance.posion;
    }

    public static Sprite GetCoinSprite()
    {
        return instance.coinSprite;
    }

    public static Sprite GetPosionSprite()
    {
        return instance.posionSprite;
    }
}
