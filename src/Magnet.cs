/*
 * Pulls nearby pickups toward this object. Items whose collider enters the trigger circle are
 * listed, and each FixedUpdate moves them straight toward the magnet. An item leaves the list when
 * it is acquired or is found inactive. SetRadius sets the size of the circle.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CircleCollider2D))]
public class Magnet : MonoBehaviour
{
    [OnValueChanged("UpdateArea")]
    [SerializeField]
    float force;

    float radius;

    CircleCollider2D _area;
    /// <summary>
    /// Looks up the collider lazily, so UpdateArea also works when called from the inspector.
    /// </summary>
    CircleCollider2D area
    {
        get
        {
            if(_area == null)
            {
                _area = GetComponent<CircleCollider2D>();
            }
            return _area;
        }
    }

    void Awake()
    {
        this.items = new List<Item>();
    }

    public void SetRadius(float radius)
    {
        this.radius = radius;
        UpdateArea();
    }

    void UpdateArea()
    {
        area.radius = this.radius;
    }


    void OnTriggerEnter2D(UnityEngine.Collider2D collision)
    {
        if (collision.tag != "Item")
        {
            return;
        }

        var item = collision.GetComponent<Item>();
        this.items.Add(item);
        // The handler drops the item from the list as soon as it is picked up.
        item.OnAcquired += () => this.items.Remove(item);
    }

    List<Item> items;

    List<Item> toRemoves = new List<Item>();

    void FixedUpdate()
    {
        if(items.Count == 0)
        {
            return;
        }

        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            // Inactive items are collected into toRemoves and removed after the loop, so the list
            // is not changed while it is being indexed.
            if (!item.gameObject.activeSelf)
            {
                toRemoves.Add(item);
                continue;
            }
            var direction = this.transform.position - item.transform.position;
            // Moves each item force units per second; inside FixedUpdate, deltaTime is the fixed
            // step.
            direction = direction.normalized * force * Time.deltaTime;
            item.transform.position += direction;
        }

        for (int i = 0; i < toRemoves.Count; i++)
        {
            items.Remove(toRemoves[i]);
        }
        toRemoves.Clear();
    }
}
