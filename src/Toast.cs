using UnityEngine;

/// <summary>
/// Short message that shows for a moment and goes away by itself; written to the log here.
/// </summary>
public static class Toast
{
    public static void Float(string message)
    {
        Debug.Log("[toast] " + message);
    }
}
