/*
 * Shows one buff's icon, with a fill timer for timed buffs. It also floats a name and description
 * panel above itself, which fades out after a delay.
 */
using Sirenix.OdinInspector;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_Buff : SerializedMonoBehaviour
{

    [SerializeField] private Image buffImage;
    [SerializeField] private CanvasGroup buffPanel;

    [SerializeField]
    private Image timer;

    [SerializeField]
    private Text buffNameText;

    [SerializeField]
    private Text buffContentText;

    [Header("Buff Panel")]
    [SerializeField] private float floatingTime = 1;
    [SerializeField] private float closingTime = 1;

    /// <summary>
    /// Static, so every UI_Buff shares the same float sequence. Starting a new float kills any that
    /// is still playing.
    /// </summary>
    private static Sequence floating;

    private Buff buff;

    public void SetBuff(Buff buff)
    {
        this.buff = buff;

        timer.gameObject.SetActive(buff.hasDuring);
        timer.sprite = buffImage.sprite =buff.GetSprite();

        FloatBuffPanel();
    }

    void Update()
    {
        if (buff == null || !buff.hasDuring)
            return;

        // The timer fills as time passes: during 10 and remainingTime 7.5 give 0.25.
        timer.fillAmount = (1f - buff.remainingTime / buff.during);
    }

    public void FloatBuffPanel()
    {
        buffNameText.text = buff.GetName();
        buffContentText.text = buff.GetContent();

        if (floating != null && floating.IsPlaying())
            floating.Kill();

        buffPanel.gameObject.SetActive(true);
        // Places the panel 45 units above this element's anchored position.
        buffPanel.GetComponent<RectTransform>().anchoredPosition = GetComponent<RectTransform>().anchoredPosition + Vector2.up * 45;

        // Shows the panel at full alpha at once, holds it for floatingTime, fades it over
        // closingTime, then deactivates it.
        floating =
        DOTween.Sequence()
        .Append(buffPanel.DOFade(1, 0))
        .AppendInterval(floatingTime)
        .Append(buffPanel.DOFade(0, closingTime))
        .OnComplete(() => buffPanel.gameObject.SetActive(false));
    }
}
