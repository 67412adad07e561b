/*
 * Announces an ad reward: the credit amount is written into the child credit text, then the
 * floating panel is shown.
 */
using UnityEngine;
using DG.Tweening;

public class GetAdRewardMessage : MonoBehaviour
{
    [SerializeField] private CreditText creditText;
    [SerializeField] private FloatingUI panel;

    /// <summary>
    /// Runs when the component is reset in the editor, filling both references from children.
    /// </summary>
    void Reset()
    {
        panel = GetComponentInChildren<FloatingUI>();
        creditText = GetComponentInChildren<CreditText>();
    }
    public void Float(Credit credit)
    {
        creditText.SetCredit(credit);
        panel.Float();
    }
}
