/*
 * A floating confirmation dialog. The Float overloads fill in the title, then the message, then
 * store the accept and reject callbacks before opening through the base Float. While it is open,
 * the back button runs Reject instead of Close. Accept and Reject each run their callback, unbind
 * Reject and close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FloatingDialog : FloatingUI
{
    [Header("Floating Dialog"), SerializeField] Text titleText;
    [SerializeField] Text contextText;

    Action OnAccept, OnReject;

    // title과 message를 지정해 호출
    public virtual void Float(string title, string message, Action OnAccept, Action OnReject = null)
    {
        titleText.text = title;
        Float(message, OnAccept, OnReject);
    }

    // message를 지정해 호출
    public virtual void Float(string message, Action OnAccept, Action OnReject = null)
    {
        contextText.text = message;
        Float(OnAccept, OnReject);
    }

    // text 내용이 완성된 상태에서 호출
    public virtual void Float (Action OnAccept, Action OnReject = null)
    {
        this.OnAccept = OnAccept;
        this.OnReject = OnReject;
        Float();

        // Swaps the back-button handler from Close to Reject, so the back key also runs OnReject.
        if (useBackButtonClose)
        {
            InputManager.RemoveBackButtonEvent(Close);
            InputManager.AddBackButtonEvent(Reject);
        }
    }

    public void Accept()
    {
        OnAccept?.Invoke();
        // Unbinding here keeps a stale Reject handler from firing after the dialog has closed.
        InputManager.RemoveBackButtonEvent(Reject);
        Close();
    }

    public void Reject()
    {
        OnReject?.Invoke();
        InputManager.RemoveBackButtonEvent(Reject);
        Close();
    }
}
