/*
 * Hides a jungle backdrop on wake by calling Fade(0) on every child SpriteRenderer, then tweens
 * them all in or out over jungleFadingTime when asked.
 */
using UnityEngine;
using DG.Tweening;

public class BackgroundHandler : MonoBehaviour
{
    [SerializeField] private float jungleFadingTime;
    [SerializeField] private GameObject jungle;

    private SpriteRenderer[] jungleSprites;

    /// <summary>
    /// Starts false to match the Fade(0) done in Awake, so the first EnableJungle call is the one
    /// that fades in and repeat calls do nothing.
    /// </summary>
    private bool isJungle = false;

    private void Awake()
    {
        jungleSprites = jungle.GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer sprite in jungleSprites)
            sprite.Fade(0);
    }

    public void EnableJungle()
    {
        if (isJungle)
            return;

        isJungle = true;
        foreach (SpriteRenderer sprite in jungleSprites)
            sprite.DOFade(1f, jungleFadingTime);
    }

    public void DisableJungle()
    {
        if (!isJungle)
            return;

        isJungle = false;
        foreach (SpriteRenderer sprite in jungleSprites)
            sprite.DOFade(0f, jungleFadingTime);
    }
}
