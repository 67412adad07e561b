/*
 * Tier picker for starting a stage: left and right buttons step the chosen tier between Bronze and
 * Platinum, the label fades in on every change, and Start invokes the callback given to
 * SetChampionCard. SetChampionCard must come before SetTier, since SetTier reads the champion and
 * the limit.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class TierStartButton : MonoBehaviour
{
    /// <summary>
    /// Upper bound used both for clamping and for the right button.
    /// </summary>
    const Tier MAX_TIER = Tier.Platinum;

    [SerializeField] private Text tierText;

    [SerializeField] private Button startButton;

    [SerializeField] private Button leftButton;
    [SerializeField] private Button rightButton;

    private ChampionCard champion;
    private Tier tierLimit;
    private Tweener fading;
    private Action OnStart;
    public Tier tier { get; private set; }

    void Awake()
    {
        startButton.onClick.AddListener(() =>
        {
            if (OnStart != null)
                OnStart.Invoke();
        });
        leftButton.onClick.AddListener(() =>
        {
            if (Tier.Bronze < tier)
                SetTier(tier - 1);
        });
        rightButton.onClick.AddListener(() =>
        {
            if (tier < MAX_TIER)
                SetTier(tier + 1);
        });
    }
    public void SetChampionCard(ChampionCard champion, Action OnStart, Tier tierLimit = Tier.UnRanked)
    {
        this.champion = champion;
        this.tierLimit = tierLimit;
        this.OnStart = OnStart;

        SetTier(tierLimit);
    }

    public void SetTier(Tier tier)
    {
        // Clamps only from above: a tier past Platinum becomes Platinum.
        tier = (Tier)Mathf.Min((int)tier, (int)MAX_TIER);
        this.tier = tier;

        tierText.text = Translator.GetText($"{tier}");
        tierText.color = TierTable.GetColor(tier);

        // Start depends on the stored limit, not the displayed tier.
        startButton.interactable = champion.CanStart(tierLimit);
        // Left is disabled at Bronze or at the limit, so the tier cannot go below tierLimit by
        // stepping.
        leftButton.interactable = Tier.Bronze < tier && tierLimit < tier;
        // Right is enabled only when the champion could start the next tier.
        rightButton.interactable = tier < MAX_TIER && champion.CanStart(tier + 1);
        if (fading != null && fading.IsPlaying())
        {
            fading.Kill();
        }
        // The label alpha drops to 0 and fades back in over 0.6 seconds, after any previous fade
        // is killed.
        tierText.color = tierText.color.Alpha(0);
        fading = tierText.DOFade(1f, 0.6f);
    }
}
