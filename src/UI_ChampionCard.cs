/*
 * Card showing a champion's name, tier text, tier border and thumbnail. Awake shows a blank,
 * unranked, locked placeholder; SetChampion fills it and subscribes to language, tier and purchase
 * events so each part refreshes itself. OnDestroy removes those handlers from the champion held at
 * that time.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_ChampionCard : MonoBehaviour
{
    [SerializeField] private Text nameText;

    [SerializeField] private Text tierText;
    [SerializeField] private Image tierBorder;

    [SerializeField] private Image thumbNail;

    public ChampionCard champion { get; private set; }
    void Awake()
    {
        nameText.text = string.Empty;
        tierText.text = string.Empty;
        tierBorder.sprite = SpriteStorage.GetTierBorder(Tier.UnRanked);
        thumbNail.sprite = SpriteStorage.GetLockedChampionThumbNail("who");
    }

    public void SetChampion(ChampionCard champion)
    {
        this.champion = champion;
        UpdateAll();

        Translator.OnUpdateLangauge += UpdateAll;
        champion.OnUpdateTier += UpdateTier;
        champion.OnPurchased += UpdateThumbNail;
    }
    void OnDestroy()
    {
        // A card never given a champion subscribed to nothing, so there is nothing to remove.
        if (champion == null)
            return;

        Translator.OnUpdateLangauge -= UpdateAll;
        champion.OnUpdateTier -= UpdateTier;
        champion.OnPurchased -= UpdateThumbNail;
    }
    void UpdateAll()
    {
        UpdateName();
        UpdateTier(champion.tier);
        UpdateThumbNail();
    }
    void UpdateName()
    {
        nameText.text = champion.GetName();
    }
    void UpdateTier(Tier tier)
    {
        // The tier's enum name is the translation key, e.g. Bronze looks up "Bronze".
        tierText.text = Translator.GetText($"{tier}");
        tierText.color = TierTable.GetColor(tier);
        tierBorder.sprite = SpriteStorage.GetTierBorder(tier);
    }
    void UpdateThumbNail()
    {
        // The locked sprite stays until purchase; OnPurchased swaps it.
        if (champion.isPurchased)
        {
            thumbNail.sprite = SpriteStorage.GetChampionThumbNail(champion.id);
        }
        else
        {
            thumbNail.sprite = SpriteStorage.GetLockedChampionThumbNail(champion.id);
        }
    }
}
