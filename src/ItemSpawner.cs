/*
 * Places a coin or potion at a marked spot in a platform set. Awake hides the marker sprite, picks
 * the item prefab, and rolls once whether this spawner will produce anything. Visit then takes an
 * instance from the pool if the roll passed. UpdateSprite only runs from the inspector, so the
 * marker shows which item it stands for.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System;

[RequireComponent(typeof(SpriteRenderer))]
public class ItemSpawner:MonoBehaviour
{
    public enum Type
    {
        Coin,
        Posion,
    }

    /// <summary>
    /// These static bonuses are shared by every spawner and are only read in Awake, so they must be
    /// set before spawners awake.
    /// </summary>
    public static float coinIncrease = 0;
    public static float posionIncrease = 0;

    [OnValueChanged("UpdateSprite")]
    [SerializeField]
    Type type;

    Item item;
    float coinDropRate = 1f;
    float posionDropRate = 0.4f;
    bool isGenerated;

    public static Item Generate(Item prefab)
    {
        // Coins get a pool of 100 and every other item a pool of 10.
        if(prefab is Coin)
        {
            GameObjectPoolingSystem.TryAddPrefab(prefab, 100);
        }
        else
        {
            GameObjectPoolingSystem.TryAddPrefab(prefab, 10);
        }
        return GameObjectPoolingSystem.GetPooledObject(prefab);
    }

    void UpdateSprite()
    {
        var render = GetComponent<SpriteRenderer>();
        if(type == Type.Coin)
        {
            render.sprite = ItemTable.GetCoinSprite();
        }else if(type == Type.Posion)
        {
            render.sprite = ItemTable.GetPosionSprite();
        }
        else
        {
            throw new Exception(type.ToString());
        }
    }

    void Awake()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        float dropRate;
        if (type == Type.Coin)
        {
            dropRate = coinDropRate;
            // With the default potion rate of 0.4 and posionIncrease 0.5, the chance becomes 0.4 ×
            // 1.5 = 0.6.
            dropRate *= 1 + coinIncrease;
            item = ItemTable.GetCoin();
        }
        else if(type == Type.Posion)
        {
            dropRate = posionDropRate;
            dropRate *= 1 + posionIncrease;
            item = ItemTable.GetPosion();
        }
        else
        {
            throw new Exception(type.ToString());
        }
        // Coins start at rate 1, and the float range includes 1, so a coin spawner always
        // generates.
        isGenerated = UnityEngine.Random.Range(0f, 1f) <= dropRate;
    }

    public void Visit()
    {
        if (isGenerated)
        {
            // The spawned item is reparented under this spawner and moved onto its position.
            var instance = Generate(item);
            instance.gameObject.SetActive(true);
            instance.transform.SetParent(transform);
            instance.transform.position = this.transform.position;
        }
    }
}
