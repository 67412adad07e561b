/*
 * Shows the end-of-run results dialog and animates the numbers in. Float fills in the tier label,
 * colour and icon, stores the retry and exit callbacks, and starts a coroutine. The coroutine
 * resets the texts, waits preDelay, and counts gold up from zero if any was earned. It then counts
 * the score up and finally fades and shrinks the tier label and icon into place. The Retry and
 * Exit buttons only forward to whichever callbacks the last Float call stored.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameOverDialog : MonoBehaviour
{
    [SerializeField]
    FloatingUI panel;

    [SerializeField]
    Image tierImage;

    [SerializeField]
    Text tierText;

    [SerializeField]
    Text goldText;

    [SerializeField]
    Text highScoreText;

    [SerializeField]
    Text scoreText;
    

    [SerializeField]
    float preDelay = 2.2f;

    [SerializeField]
    float goldDuring = 1f;

    [SerializeField]
    float tierScale = 2f;

    [SerializeField]
    float tierDuring = 0.2f;

    Action OnRetry;
    Action OnExit;

    /// <summary>
    /// Can be called again for a new run; each call replaces both callbacks and starts another
    /// reveal coroutine.
    /// </summary>
    public void Float(Tier tier, int gold, int highScore, int score, Action OnRetry, Action OnExit)
    {
        this.tierText.text = Translator.GetText(tier.ToString());
        this.tierText.color = TierTable.GetColor(tier);
        this.tierImage.sprite = SpriteStorage.GetTierIcon(tier);
        this.panel.Float();
        this.OnRetry = OnRetry;
        this.OnExit = OnExit;
        StartCoroutine(Floaing(tier, gold, highScore, score));
    }

    public void Retry()
    {
        if(OnRetry != null)
        {
            OnRetry();
        }
    }

    public void Exit()
    {
        if(OnExit != null)
        {
            OnExit();
        }
    }

    /// <summary>
    /// Runs as a timed sequence: preDelay, then goldDuring for gold if gold is not zero, then
    /// goldDuring for score, then tierDuring for the tier reveal.
    /// </summary>
    IEnumerator Floaing(Tier tier, int gold, int highScore, int score)
    {
        this.goldText.text = "0";
        this.scoreText.text = "0";
        // D8 pads to eight digits, so a high score of 1234 shows as 00001234.
        this.highScoreText.text = highScore.ToString("D8");
        this.tierText.Alpha(0);
        this.tierImage.Alpha(0);
        // The tier starts invisible at tierScale (2 by default) so the later tween shrinks it down
        // to normal size while it fades in.
        this.tierText.transform.localScale = Vector3.one * tierScale;
        this.tierImage.transform.localScale = Vector3.one * tierScale;

        yield return new WaitForSeconds(preDelay);

        // With zero gold the label stays at "0" and the score count starts right after preDelay.
        if (gold != 0)
        {
            var currentGold = 0;
            
            // The tween interpolates a local int, and the setter writes each step into the label.
            DOTween.To(() => currentGold,
                       v => {
                           currentGold = v;
                           goldText.text = currentGold.ToString();
                       }, gold, goldDuring);
            yield return new WaitForSeconds(goldDuring);
        }

        var currentScore = 0;
        // The score count reuses goldDuring as its length and keeps the same eight-digit padding
        // as the high score.
        DOTween.To(() => currentScore,
                   v => {
                       currentScore = v;
                       scoreText.text = currentScore.ToString("D8");
                   }, score, goldDuring);
        yield return new WaitForSeconds(goldDuring);

        // Fade and scale run at the same time; nothing is awaited after them.
        tierText.DOFade(1, tierDuring);
        tierImage.DOFade(1, tierDuring);
        tierText.transform.DOScale(1, tierDuring);
        tierImage.transform.DOScale(1, tierDuring);
    }
}
