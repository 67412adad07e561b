/*
 * Fills a purchase panel for one ChampionCard with name, full sprite, price and one row per
 * purchase condition, rebuilding the rows on each SetChampion. Purchase shows a translated refusal
 * when the card cannot be bought. Otherwise it asks for confirmation through the purchase dialog
 * and hides the panel only if the purchase succeeds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_PurchasePanel : MonoBehaviour {
    [Header( "Floating UI" )]
    [SerializeField]
    private FloatingMessage floatingMessage;
    [SerializeField]
    private PurchaseDialog purchaseDialog;

    [Header( "Target Champion" )]
    [SerializeField]
    private Text championName;
    [SerializeField]
    private Image championImage;
    [SerializeField]
    private CreditText priceText;

    [Header( "Conditions" )]
    [SerializeField]
    private Transform conditionHolder;
    [SerializeField]
    private UI_ChampionPurchaseCondition conditionPrefab;

    private ChampionCard champion;
    private List<UI_ChampionPurchaseCondition> conditions;

    public void SetChampion( ChampionCard champion ) {
        this.champion = champion;
        championName.text = champion.GetName();
        championImage.sprite = SpriteStorage.GetChampionFullSprite( champion.id, "normal" );

        // The list is created on first use; rows from the previous champion are destroyed and the
        // list emptied, so rows never pile up.
        conditions = conditions ?? new List<UI_ChampionPurchaseCondition>();
        foreach( UI_ChampionPurchaseCondition c in conditions )
            Destroy( c.gameObject );
        conditions.Clear();

        foreach( ChampionCard.PurchaseCondition condiition in champion.purchaseConditions ) {
            UI_ChampionPurchaseCondition uiCondi = Instantiate( conditionPrefab, conditionHolder );
            // Named from the condition's championId and tier so rows can be told apart in the
            // hierarchy.
            uiCondi.name = $"{condiition.championId}({condiition.tier})";
            uiCondi.gameObject.SetActive( true );

            uiCondi.SetCondition( condiition );
            conditions.Add( uiCondi );
        }

        priceText.SetCredit( champion.GetPrice() );
    }

    public void Purchase() {
        // SetChampion must have run first, since champion is unset before that.
        if( !champion.CanPurchased() ) {
            floatingMessage.Float( Translator.GetText( "cant_purchase" ), null );
            return;
        }

        purchaseDialog.Float( champion.GetPrice(), () => {
            if( !champion.Purchase() )
                return;

            gameObject.SetActive( false );
        }, null );
    }
}
