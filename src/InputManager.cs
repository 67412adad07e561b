using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Back button (Escape) handlers. A press runs only the latest handler and drops it, so a handler
/// that should stay must register again.
/// </summary>
public static class InputManager
{
    private static readonly List<Action> backButtonEvents = new List<Action>();
    private static BackButtonListener listener;

    public static void AddBackButtonEvent(Action action)
    {
        if (listener == null)
        {
            // Handlers left from a listener that is gone (e.g. after a restart) are stale.
            backButtonEvents.Clear();
            var go = new GameObject(nameof(BackButtonListener));
            UnityEngine.Object.DontDestroyOnLoad(go);
            listener = go.AddComponent<BackButtonListener>();
        }
        backButtonEvents.Add(action);
    }

    /// <summary>
    /// Removes the latest registration of action; does nothing if it is not registered.
    /// </summary>
    public static void RemoveBackButtonEvent(Action action)
    {
        int index = backButtonEvents.LastIndexOf(action);
        if (index >= 0) backButtonEvents.RemoveAt(index);
    }

    /// <summary>
    /// Called by BackButtonListener when the back button is pressed.
    /// </summary>
    public static void OnBackButton()
    {
        while (backButtonEvents.Count > 0)
        {
            int last = backButtonEvents.Count - 1;
            var action = backButtonEvents[last];
            backButtonEvents.RemoveAt(last);

            // Handlers of objects destroyed since (e.g. by a scene load) are dropped unrun.
            var target = action.Target as UnityEngine.Object;
            if (!ReferenceEquals(target, null) && target == null) continue;

            action();
            return;
        }
    }
}
