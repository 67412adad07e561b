/*
 * Shows a champion's tier icon and a row of tier images, dimming those above its tier, and flips
 * the Animator's Float flag on each Reverse call.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using System.Collections.Generic;

public class TierBox : MonoBehaviour
{
    [SerializeField] private Image currentTierImage;
    [SerializeField] private List<Image> tierImages;

    [SerializeField, Range(0f, 1f)] private float fadeOutValue;

    private ChampionCard champion;
    private Animator animator;
    void Awake()
    {
        animator = GetComponent<Animator>();
    }
    public void SetChampion(ChampionCard champion)
    {
        this.champion = champion;
        currentTierImage.sprite = SpriteStorage.GetTierIcon(champion.tier);
        for (int i = 0; i < tierImages.Count; i++)
        {
            // Image i stands for the tier with value i + 1, so a champion at value 2 leaves images
            // 0 and 1 opaque and dims the rest to fadeOutValue.
            Tier tier = (Tier)(i + 1);
            tierImages[i].Alpha(champion.tier >= tier ? 1 : fadeOutValue);
        }
    }
    void Update()
    {
    }
    public void Reverse()
    {
        // Each call inverts the flag, so two calls restore the original state.
        var flag = animator.GetBool("Float");
        animator.SetBool("Float", !flag);
    }
}
