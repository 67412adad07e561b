/*
 * One store row. It shows an item's sprite, name and description, and exposes only the purchase
 * button and price for the item's currency.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using DG.Tweening;

public class UI_StoreItem : MonoBehaviour
{
    [SerializeField]
    private Image itemImage;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text contentText;

    [SerializeField]
    private GameObject[] checkObjects;

    [SerializeField]
    private GameObject[] priceObjects;

    [Header("Gem")]
    [SerializeField]
    private Text price_gem;
    [SerializeField]
    private Button purchaseButton_gem;

    [Header("Gold")]
    [SerializeField]
    private Text price_gold;
    [SerializeField]
    private Button purchaseButton_gold;

    public StoreItem item { get; private set; }

    public void SetItem(StoreItem item)
    {
        this.item = item;

        itemImage.sprite = SpriteStorage.GetStoreItem(item.id);
        nameText.text = item.GetName();
        contentText.text = item.GetContent();

        // Both buttons are hidden first, so only the one matching the price type ends up shown.
        purchaseButton_gem.gameObject.SetActive(false);
        purchaseButton_gold.gameObject.SetActive(false);

        if (item.price.type == Credit.Type.Gem)
        {
            purchaseButton_gem.gameObject.SetActive(true);
            price_gem.gameObject.SetActive(true);
            // Shows the bare amount, since Credit.ToString leaves out the currency.
            price_gem.text = item.price.ToString();
        }

        if (item.price.type == Credit.Type.Gold)
        {
            purchaseButton_gold.gameObject.SetActive(true);
            price_gold.gameObject.SetActive(true);
            price_gold.text = item.price.ToString();
        }
    }

    public void SetCanPurchase(bool flag)
    {
        // Sets both buttons, including the hidden one, so this method does not need to know the
        // row's price type.
        purchaseButton_gem.interactable = purchaseButton_gold.interactable = flag;
    }

    public void SetIsPurchased(bool flag)
    {
        // Purchased items show their check marks in place of the price objects, and unpurchased
        // items show the reverse.
        foreach (var obj in checkObjects)
        {
            obj.gameObject.SetActive(flag);
        }

        foreach (var obj in priceObjects)
        {
            obj.gameObject.SetActive(!flag);
        }
    }
}
