/*
 * Displays one Upgrade: icon, level, gauge, price, purchase button, max badge, content text and
 * lock panel. SetUpgrade binds it and redraws through UpdateContent, which also runs on purchase
 * and language change. Awake adds per-frame UniRx streams that poll each value once an upgrade is
 * set and push it to the UI only when it changes, so the display follows changes made elsewhere.
 * LevelUp buys a level and plays a sound on success.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class UI_Upgrade : MonoBehaviour {
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Text levelText;

    [Header( "Upgrade" )]
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Slider guage;
    [SerializeField]
    private Button purchaseButton;
    [SerializeField]
    private GameObject maxImage;
    [SerializeField]
    private Text contentText;

    [Header( "Unlock" )]
    [SerializeField]
    private GameObject unlockPanel;
    [SerializeField]
    private Text unlockTierText;

    public Upgrade upgrade { get; private set; }
    private UI_Player player;

    public void SetUpgrade( UI_Player player, Upgrade upgrade ) {
        // The language handler is added only on the first bind, while upgrade is still null; later
        // rebinds only move the OnPurchased handler to the new upgrade.
        if( this.upgrade == null )
            Translator.OnUpdateLangauge += UpdateContent;
        if( this.upgrade != null )
            this.upgrade.OnPurchased -= UpdateContent;
        this.player = player;
        this.upgrade = upgrade;

        upgrade.OnPurchased += UpdateContent;

        UpdateContent();
    }

    /// <summary>
    /// Both handlers are removed so the static language event and the upgrade stop calling into a
    /// destroyed panel.
    /// </summary>
    private void OnDestroy() {
        Translator.OnUpdateLangauge -= UpdateContent;

        if( upgrade != null )
            upgrade.OnPurchased -= UpdateContent;
    }

    private void UpdateContent() {
        contentText.text = upgrade.GetContent();

        icon.sprite = SpriteStorage.GetUpgradeIcon( upgrade.id );
        levelText.text = string.Empty + upgrade.level;
        guage.maxValue = upgrade.GetMaxLevel();
        guage.value = upgrade.level;

        purchaseButton.interactable = upgrade.CanPurchased();

        unlockPanel.gameObject.SetActive( !upgrade.IsUnlocked() );
        unlockTierText.text = upgrade.GetUnlockTier().ToString();
    }

    private void Awake() {
        Observable.EveryUpdate()
            .SkipWhile( _ => upgrade == null )
            .DistinctUntilChanged( _ => upgrade.id )
            .Subscribe( _ => icon.sprite = SpriteStorage.GetUpgradeIcon( upgrade.id ) )
            .AddTo( this );
        Observable.EveryUpdate()
            .SkipWhile( _ => upgrade == null )
            .DistinctUntilChanged( _ => upgrade.GetMaxLevel() )
            .Subscribe( _ => guage.maxValue = upgrade.GetMaxLevel() )
            .AddTo( this );
        Observable.EveryUpdate()
            .SkipWhile( _ => upgrade == null )
            .DistinctUntilChanged( _ => upgrade.level )
            .Subscribe( _ => {
                levelText.text = string.Empty + upgrade.level;
                guage.value = upgrade.level;
            } )
            .AddTo( this );
        Observable.EveryUpdate()
            .SkipWhile( _ => upgrade == null )
            .Select( _ => upgrade.IsMaxLevel() ? 9999 : ( int )upgrade.GetPrice() )
            .DistinctUntilChanged()
            .SubscribeToText( priceText )
            .AddTo( this );
        Observable.EveryUpdate()
            .SkipWhile( _ => upgrade == null )
            .Select( _ => upgrade.CanPurchased() )
            .DistinctUntilChanged()
            .Subscribe( canPurchased => purchaseButton.interactable = canPurchased )
            .AddTo( this );
        Observable.EveryUpdate()
            .SkipWhile( _ => upgrade == null )
            .DistinctUntilChanged( _ => upgrade.IsMaxLevel() )
            .Subscribe( _ => maxImage.gameObject.SetActive( upgrade.IsMaxLevel() ) )
            .AddTo( this );
        Observable.EveryUpdate()
            .SkipWhile( _ => upgrade == null )
            .Select( _ => upgrade.IsUnlocked() )
            .DistinctUntilChanged()
            .Subscribe( isUnlocked => unlockPanel.gameObject.SetActive( !isUnlocked ) )
            .AddTo( this );
        Observable.EveryUpdate()
            .SkipWhile( _ => upgrade == null )
            .Select( _ => upgrade.GetUnlockTier() )
            .DistinctUntilChanged()
            .SubscribeToText( unlockTierText )
            .AddTo( this );
    }

    public void LevelUp() {
        // The sound plays only when Purchase reports success; the polling streams pick up the new
        // level and price.
        if( !upgrade.Purchase() )
            return;

        AudioManager.PlaySound( "upgrade" );
    }
}
