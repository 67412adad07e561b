using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills an image with the target's hp share, updated when it is damaged, healed or dies.
/// </summary>
public class HPBar : MonoBehaviour
{
    [SerializeField] private Image fillImage;

    private Character target;

    public void SetTarget(Character target)
    {
        RemoveEvent();
        this.target = target;
        target.OnDamaged += UpdateBar;
        target.OnHealed += UpdateBar;
        target.OnDead += UpdateBar;
        UpdateBar();
    }

    private void RemoveEvent()
    {
        if (ReferenceEquals(target, null)) return;
        target.OnDamaged -= UpdateBar;
        target.OnHealed -= UpdateBar;
        target.OnDead -= UpdateBar;
    }

    private void OnDestroy()
    {
        RemoveEvent();
    }

    private void UpdateBar()
    {
        // Example: hp 30 of maxHp 120 fills a quarter.
        float rate = target.maxHp <= 0 ? 0 : Mathf.Clamp01((float) target.hp / target.maxHp);
        fillImage.fillAmount = rate;
    }
}
