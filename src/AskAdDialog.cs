/*
 * Puts the given credit into the credit label, then shows the floating dialog with the caller's
 * success and failure callbacks.
 */
using System;
using UnityEngine;

public class AskAdDialog : MonoBehaviour
{
    [SerializeField]
    FloatingDialog dialog;
    [SerializeField]
    CreditText creditText;
    public void Float(Credit credit, Action OnSuccess = null, Action OnFail = null)
    {
        this.creditText.SetCredit(credit);
        this.dialog.Float(OnSuccess, OnFail);
    }
}
