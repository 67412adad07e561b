/*
 * Singleton store screen that shows one ItemStore at a time. Floating binds the shared gem and
 * gold labels, then reuses the existing rows when the same store is shown again and otherwise
 * rebuilds them by cloning a template row. A purchase passes through an optional replacement
 * warning, then the price confirmation, then ItemStore.Purchase. After that, every row's state is
 * refreshed and the owner's line is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using DG.Tweening;

public class UI_ItemStore : StaticComponent<UI_ItemStore>
{
    [Header("Owner Script")]
    [SerializeField]
    private GameObject scriptObject;
    [SerializeField]
    private Text scriptText;

    [Header("Credit")]
    [SerializeField]
    private CreditText gemText;
    [SerializeField]
    private CreditText goldText;

    [Header("Item")]
    [SerializeField]
    private Transform itemHolder;
    [SerializeField]
    private UI_StoreItem itemTemplate;
    [SerializeField]
    private FloatingMessage panel;

    [Header("Dialog")]
    [SerializeField]
    private PurchaseDialog purchaseDialog;
    [SerializeField]
    private FloatingDialog dialog;

    private ItemStore store;
    private List<UI_StoreItem> itemUIs = new List<UI_StoreItem>();

    public static void Float(ItemStore store)
    {
        instance.Float_(store);
    }

    private void Float_(ItemStore store)
    {
        // The owner line is hidden each time the store opens and is shown again only after a
        // successful purchase.
        scriptObject.gameObject.SetActive(false);

        panel.Float();

        gemText.SetCredit(store.gem);
        goldText.SetCredit(store.gold);

        if (this.store == store)
        {
            UpdateCanPurchase();
            return;
        }

        if (store != null)
        {
            itemUIs.ForEach(ui => Destroy(ui.gameObject));
            itemUIs.Clear();
        }

        this.store = store;

        // The template is switched on only while cloning so the copies start active, then switched
        // off again so it never shows as a row.
        itemTemplate.gameObject.SetActive(true);

        foreach (var item in store.items)
        {
            var itemUI = Instantiate(itemTemplate);
            itemUI.transform.SetParent(itemHolder, false);
            itemUI.SetItem(item);

            itemUIs.Add(itemUI);
        }

        itemTemplate.gameObject.SetActive(false);

        UpdateCanPurchase();
    }

    public void Purchase(UI_StoreItem itemUI)
    {
        var item = itemUI.item;

        // Replacing a held random buff or potion asks the player first, and only accepting that
        // dialog continues to the price confirmation.
        if (item is RandomBuffStoreItem && store.ChampionHasRandomBuff())
        {
            dialog.Float(Translator.GetText("ask_change_random buff"),
                () => TryPurchase(item));
        }
        else if (item is PosionStoreItem && store.ChampionHasPosion())
        {
            dialog.Float(Translator.GetText("ask_change_posion item"),
                () => TryPurchase(item));
        }
        else
        {
            TryPurchase(item);
        }
    }

    void TryPurchase(StoreItem item)
    {
        purchaseDialog.Float(item.price, () =>
        {
            // A refused purchase leaves the screen unchanged, with no refresh and no owner line.
            if (!store.Purchase(item))
            {
                return;
            }

            UpdateCanPurchase();
            scriptObject.gameObject.SetActive(true);
            scriptText.text = item.GetOwnerScript();
        });
    }

    void UpdateCanPurchase()
    {
        foreach (var itemUI in itemUIs)
        {
            itemUI.SetCanPurchase(store.CanPurchase(itemUI.item));
        }

        foreach (var itemUI in itemUIs)
        {
            itemUI.SetIsPurchased(store.IsPurchased(itemUI.item));
        }
    }
}
