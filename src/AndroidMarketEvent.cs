/*
 * Offers the Android store page through a floating dialog and logs the player's choice as an
 * analytics event named after the sender. A saved PlayerPrefs flag can trigger the dialog on
 * Awake.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class AndroidMarketEvent : MonoBehaviour
{
    [SerializeField]
    private FloatingDialog ui;

    private void Awake()
    {
        // A flag value of 1 shows the dialog once, and the flag is reset to 0 right after.
        if (PlayerPrefs.GetInt("GO ANDROID STORE", 0) == 1)
        {
            Float();
            PlayerPrefs.SetInt("GO ANDROID STORE", 0);
        }
    }

    public void Float(string sender)
    {
        ui.Float(() =>
        {
            Application.OpenURL("market://details?id=YOUR_PACKAGE_ID");
            Analytics.CustomEvent("MARKET] " + sender, new System.Collections.Generic.Dictionary<string, object>
            {
                {"flag", true }
            });
        }, () =>
        {
            Analytics.CustomEvent("MARKET] " + sender, new System.Collections.Generic.Dictionary<string, object>
            {
                {"flag", false }
            });
        });
    }

    public void Float()
    {
        var sender = PlayerPrefs.GetString("STORE EVENT SENDER");
        Float(sender);
    }
}
