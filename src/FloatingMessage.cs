using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message panel. The onClose given to Float runs once, when the panel is closed.
/// </summary>
public class FloatingMessage : FloatingUI
{
    [Header("Floating Message"), SerializeField] Text messageText;

    Action OnClose;

    public void Float(string message, Action OnClose = null)
    {
        messageText.text = message;
        Float(OnClose);
    }

    public void Float(Action OnClose)
    {
        this.OnClose = OnClose;
        Float();
    }

    public override void Close()
    {
        base.Close();

        // Cleared before the call, so a handler that floats this panel again keeps its new one.
        var onClose = OnClose;
        OnClose = null;
        onClose?.Invoke();
    }
}
