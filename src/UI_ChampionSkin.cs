/*
 * One card in the skin carousel: shows the skin sprite, a price panel while unowned, and the name
 * and buff text when focused. Fade and Highlight tween the card's opacity and scale, and GetWidth
 * reports the scaled width the carousel sums to place cards. Purchase asks for confirmation and
 * raises OnPurchased once the skin is bought.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.Serialization;
using System;

public class UI_ChampionSkin : MonoBehaviour
{
    [Header("Components")]
    [SerializeField] private FloatingMessage floatingMessage;
    [SerializeField] private PurchaseDialog purchaseDialog;

    [SerializeField] private Image skinImage;
    [SerializeField] private GameObject pricePanel;
    [SerializeField] private CreditText priceText;
    [SerializeField] private Text buffText;

    [Header("Params")]
    [SerializeField] private float nearFade;
    [SerializeField] private float focusingTime;
    [SerializeField] private float focusingSize;

    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;
    /// <summary>
    /// Target scale set by Highlight; GetWidth uses it rather than the live transform, so widths
    /// reflect where the tween ends.
    /// </summary>
    private float scale;
    public ChampionSkin skin { get; private set; }

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
    }
    public void SetSkin(ChampionSkin skin)
    {
        this.skin = skin;

        skinImage.sprite = SpriteStorage.GetChampionFullSprite(skin.championId, skin.id);
        pricePanel.gameObject.SetActive(!skin.isPurchased);
        // New cards start hidden and unfocused.
        Fade(false);
        Highlight(false);
        if (!skin.isPurchased)
        {
            priceText.SetCredit(skin.GetPrice());
        }
    }
    public float GetWidth()
    {
        return rectTransform.rect.width * scale;
    }
    public void Fade(bool flag)
    {
        // Fading in reaches nearFade, not full opacity.
        canvasGroup.DOFade(flag == false ? 0 : nearFade, focusingTime);
    }
    public void Highlight(bool flag, bool isInitialize = false)
    {
        if (flag)
        {
            if (skin.HasBuff())
            {
                buffText.text = skin.GetName() + " : " + skin.buff.GetContent();
            }
            else
            {
                buffText.text = skin.GetName();
            }
        }
        scale = flag == false ? 1f : focusingSize;
        // Only the focused card's controls take input.
        canvasGroup.interactable = flag;
        if (!isInitialize)
        {
            transform.DOScale(scale, focusingTime);
        }
        else
        {
            transform.DOScale(scale, 0);
        }
        canvasGroup.DOFade(flag == false ? nearFade : 1f, focusingTime);
    }
    public event Action OnPurchased;
    public void Purchase()
    {
        // Unbuyable skins get a floating message and no dialog.
        if (!skin.CanPurchased())
        {
            floatingMessage.Float(Translator.GetText("cant_purchase"));
            return;
        }
        purchaseDialog.Float(skin.GetPrice(), () =>
        {
            // Runs on confirmation; if Purchase fails the price panel stays and no event is
            // raised.
            if (!skin.Purchase())
                return;
            AudioManager.PlaySound("skin_purchased");
            pricePanel.gameObject.SetActive(false);
            if (OnPurchased != null)
                OnPurchased();
        });
    }
}
