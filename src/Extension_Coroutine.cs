using System;
using System.Collections;
using UnityEngine;

public static class Extension_Coroutine
{
    /// <summary>
    /// Pass the result to StartCoroutine. The wait is in scaled time.
    /// </summary>
    public static IEnumerator After(this Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
