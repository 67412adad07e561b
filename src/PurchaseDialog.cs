/*
 * Confirmation dialog that first binds the price to its CreditText label, then floats with the
 * given accept and reject callbacks.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;

public class PurchaseDialog : FloatingDialog
{
    [SerializeField]
    private CreditText creditText;

    public void Float(Credit credit, System.Action OnAccept, System.Action OnReject = null)
    {
        this.creditText.SetCredit(credit);

        Float(OnAccept, OnReject);
    }
}
