/*
 * Plays the stage intro. On Awake every target is hidden and scaled to loadingSize. After
 * staringTime, each target fades to midAlpha while growing to scale 1 and then fades to full
 * opacity, with targets started one after another. When all have started, the tier panel animator
 * gets its "Play" trigger, and the inspector buttons run the same steps by hand.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StageUILoader : MonoBehaviour
{
    [SerializeField] Animator tierPanelAnimator;

    [SerializeField] float staringTime;

    [SerializeField] float loadingSize;

    [SerializeField] float srcToMidTime;
    [SerializeField] float midAlpha = 0.8f;

    [SerializeField] float MidToDstTime;

    [SerializeField] float interval;

    [SerializeField] GameObject[] targets;

    [Button(ButtonSizes.Small)]
    void FadeIn()
    {
        // Sets the alpha of both the Graphic and the CanvasGroup where present, but leaves scale
        // unchanged.
        foreach (var target in targets)
        {
            var graphic = target.GetComponent<Graphic>();
            if (graphic != null) graphic.Alpha(1);

            var canvas = target.GetComponent<CanvasGroup>();
            if (canvas != null) canvas.alpha = 1;
        }
    }

    [Button(ButtonSizes.Small)]
    void FadeOut()
    {
        foreach (var target in targets)
        {
            // A CanvasGroup takes priority over a Graphic on the same target. Every target is
            // scaled to loadingSize, even one with neither component, and for such a target no
            // tween later restores its scale.
            var canvas = target.GetComponent<CanvasGroup>();
            if (canvas != null)
            {
                canvas.alpha = 0;
            }
            else
            {
                var graphic = target.GetComponent<Graphic>();
                if (graphic != null) graphic.Alpha(0);
            }

            target.transform.localScale = Vector3.one * loadingSize;
        }
    }

    // Use this for initialization
    void Awake()
    {
        Replay();
    }

    [Button(ButtonSizes.Small)]
    void Replay()
    {
        FadeOut();

        StartCoroutine(Loading());
    }

    /// <summary>
    /// Each target's sequence plays on its own while the loop waits interval before the next
    /// target. With 3 targets and interval 0.2, tweens start at staringTime, +0.2 and +0.4, and the
    /// trigger fires at staringTime + 0.6.
    /// </summary>
    IEnumerator Loading()
    {
        yield return new WaitForSeconds(staringTime);

        foreach (var target in targets)
        {
            var seq = DOTween.Sequence();

            var canvas = target.GetComponent<CanvasGroup>();
            if (canvas != null)
            {
                // Join runs the scale alongside the first fade, and the second fade starts after
                // both end.
                seq.Append(ShortcutExtensions46.DOFade(canvas, midAlpha, srcToMidTime));
                seq.Join(ShortcutExtensions.DOScale(target.transform, 1f, srcToMidTime));
                seq.Append(ShortcutExtensions46.DOFade(canvas, 1, MidToDstTime));
            }
            else
            {
                var graphic = target.GetComponent<Graphic>();
                if (graphic != null)
                {
                    seq.Append(ShortcutExtensions46.DOFade(graphic, midAlpha, srcToMidTime));
                    seq.Join(ShortcutExtensions.DOScale(target.transform, 1f, srcToMidTime));
                    seq.Append(ShortcutExtensions46.DOFade(graphic, 1, MidToDstTime));
                }
            }

            yield return new WaitForSeconds(interval);
        }

        if (tierPanelAnimator != null) tierPanelAnimator.SetTrigger("Play");
    }
}
