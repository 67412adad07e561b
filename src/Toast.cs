using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short message that shows for a moment and goes away by itself. A new message replaces the one
/// shown and restarts the time.
/// </summary>
public class Toast : StaticPrefab<Toast>
{
    private const float showTime = 2f;

    [SerializeField] private Text text;

    public static void Float(string message)
    {
        instance.Show(message);
    }

    private void Show(string message)
    {
        text.text = message;
        gameObject.SetActive(true);
        StopAllCoroutines();
        Action hide = () => gameObject.SetActive(false);
        StartCoroutine(hide.After(showTime));
    }
}
