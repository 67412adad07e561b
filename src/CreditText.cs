/*
 * Displays a Credit's amount, and its currency sprite when an image is assigned, and refreshes
 * whenever the credit raises OnUpdate.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CreditText : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Image image;
    [SerializeField]
    private Text text;

    private Credit credit;

    /// <summary>
    /// Detaches from the previous credit before switching, so a reused label is not driven by two
    /// credits.
    /// </summary>
    public void SetCredit(Credit credit)
    {
        if (this.credit != null)
        {
            this.credit.OnUpdate -= UpdateUI;
        }

        this.credit = credit;

        UpdateUI();

        credit.OnUpdate += UpdateUI;
    }

    void OnEnable()
    {
        if (this.credit == null)
        {
            return;
        }
        // Paired with OnDisable, so a hidden label stops receiving updates and resumes when it is
        // shown again.
        credit.OnUpdate += UpdateUI;
    }

    void OnDisable()
    {
        if (this.credit == null)
        {
            return;
        }
        credit.OnUpdate -= UpdateUI;
    }

    void OnDestroy()
    {
        if (this.credit != null)
        {
            this.credit.OnUpdate -= UpdateUI;
        }
    }

    void UpdateUI()
    {
        if (this.image != null)
        {
            image.sprite = SpriteStorage.GetCredit(this.credit.type);
        }

        text.text = this.credit.value.ToString();
    }

    void Reset()
    {
        this.text = GetComponentInChildren<Text>();
    }
}
