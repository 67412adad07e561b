/*
 * Base class for pooled pickups. A trigger hit from a Champion-tagged collider plays the sound,
 * runs the subclass effect, then Acquired. Acquired notifies listeners, plays the "get" effect and
 * deactivates the object.
 */
using UnityEngine;
using System;

public abstract class Item : PoolableComponent
{
    [SerializeField]
    AudioClip sound;

    public event Action OnAcquired;

    protected abstract void Active(Champion champion);

    public void Acquired()
    {
        if(OnAcquired != null)
        {
            OnAcquired();
        }

        // Deactivating instead of destroying keeps the object available to the pool.
        EffectAnimator.Play("get", transform.position);
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "Champion")
        {
            return;
        }

        var champion = collision.GetComponentInParent<Champion>();
        if(sound != null)
        {
            AudioManager.PlaySound(sound);
        }
        this.Active(champion);
        this.Acquired();
    }
}
