/*
 * Plays a sprite-frame effect from a pooled object. The static Play overloads fill in identity
 * rotation or unit scale, then pass to one overload that fetches an instance, positions it and
 * starts playback. Playback steps through the effect's sprites one interval apart and then
 * deactivates the object. The editor helpers feed Odin's dropdown and preview the first frame when
 * the effect name changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class EffectAnimator : PoolableObject
{
    private static EffectAnimator prefab;

    public static EffectAnimator Play(string effectName, Vector3 position)
    {
        return Play(effectName, position, Quaternion.identity, Vector3.one);
    }

    public static EffectAnimator Play(string effectName, Vector3 position, Vector3 scale)
    {
        return Play(effectName, position, Quaternion.identity, scale);
    }

    public static EffectAnimator Play(string effectName, Vector3 position, Quaternion rotation)
    {
        return Play(effectName, position, rotation, Vector3.one);
    }

    public static EffectAnimator Play(string effectName, Vector3 position, Quaternion rotation, Vector3 scale)
    {
        // The prefab is loaded from Resources on first use and then cached in the static field.
        prefab = prefab ?? Resources.Load<EffectAnimator>("Prefabs/Effect Animator");

        var effect = PoolingSystem.GetPooledObject<EffectAnimator>(prefab);
        effect.transform.localScale = scale;
        // A pooled instance may already hold this effect, in which case its interval is kept
        // instead of being looked up again in EffectTable.
        if (effect.effectName != effectName)
        {
            effect.effectName = effectName;
            effect.interval = EffectTable.GetEffect(effectName).interval;
        }

        effect.transform.position = position;
        effect.transform.rotation = rotation;
        effect.Play();

        return effect;
    }

    [SerializeField]
    private bool useMultiple;
    [OnValueChanged("LoadEffect")]
    [ValueDropdown("GetEffectNames")]
    [DisableIf("useMultiple")]
    [SerializeField]
    private string effectName;

    [EnableIf("useMultiple")]
    [SerializeField]
    private List<string> effectNames;

    [SerializeField]
    private SpriteRenderer spriteRenderer;

    [SerializeField]
    private float interval = .1f;

    private bool isInitialized;

    private List<Sprite[]> spriteSets;

    public void Play()
    {
        // Stops any run in progress, so replaying a pooled instance restarts from the first frame
        // instead of running two sequences.
        StopAllCoroutines();

        gameObject.SetActive(true);
        StartCoroutine(Playing());
    }

    IEnumerator Playing()
    {
        // The wait is built once per run, so an interval of .1 with 8 frames shows the effect for
        // about 0.8 seconds.
        var wait = new WaitForSeconds(interval);
        Sprite[] sprites;

        if (!useMultiple)
        {
            sprites = SpriteStorage.LoadEffectSprites(effectName);
        }
        else
        {
            sprites = SpriteStorage.LoadEffectSprites(Extension_Random.Random(effectNames));
        }

        for (var i = 0; i < sprites.Length; i++)
        {
            spriteRenderer.sprite = sprites[i];
            yield return wait;
        }

        gameObject.SetActive(false);
    }

    private void LoadEffect()
    {
        Sprite[] sprites = null;

        if (!useMultiple)
        {
            sprites = SpriteStorage.LoadEffectSprites(effectName);
        }
        else
        {
            for (int i = 0; i < effectNames.Count; i++)
            {
                // Each name is loaded in turn, and only the last one's sprites are kept for the
                // preview.
                sprites = SpriteStorage.LoadEffectSprites(effectNames[i]);
            }
        }

        spriteRenderer.sprite = sprites[0];
    }

    private List<string> GetEffectNames()
    {
        return NamingTable.GetEffectNames();
    }
}
