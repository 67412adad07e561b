/*
 * Shows one unlock condition as a champion thumbnail with a tier border, and turns on a check mark
 * once the condition is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ChampionPurchaseCondition : MonoBehaviour
{
    [SerializeField] Image championImage;
    [SerializeField] Image tierBorder;

    [SerializeField] GameObject check;

    private ChampionCard.PurchaseCondition condition;

    public void SetCondition(ChampionCard.PurchaseCondition condition)
    {
        this.condition = condition;
        // Names the GameObject after the condition's champion id and tier.
        name = $"{condition.championId}({condition.tier})";
        championImage.sprite = SpriteStorage.GetChampionThumbNail(condition.championId);
        tierBorder.sprite = SpriteStorage.GetTierBorder(condition.tier);
        check.gameObject.SetActive(condition.isCleared);
        // 클리어 하지 못했다면 클리어 이벤트를 기다림
        if(!condition.isCleared)
        {
            condition.OnClear += OnClear;
        }
    }
    void OnDestroy()
    {
        // Removing a handler that was never added has no effect.
        if(condition != null)
        {
            condition.OnClear -= OnClear;
        }
    }
    void OnClear()
    {
        // Unsubscribes on the first clear, so the check is set only once.
        condition.OnClear -= OnClear;
        Debug.Log(check);
        Debug.Log(gameObject.GetInstanceID());
        check.gameObject.SetActive(true);
    }
}
