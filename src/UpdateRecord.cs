/*
 * Shows an update dialog once per version, keyed "read_update_" plus version in PlayerPrefs; once
 * the panel's first callback sets the flag to 1, later loads close it at once.
 */
using UnityEngine;

public class UpdateRecord : MonoBehaviour {
    [SerializeField]
    private string version;
    [SerializeField]
    private FloatingDialog panel;

    private string id { get { return "read_update_" + version; } }

    private void Awake() {
        bool isRead = PlayerPrefs.GetInt( id, 0 ) == 1;

        if( isRead )
            panel.Close();
        else
            panel.Float( () => PlayerPrefs.SetInt( id, 1 ), () => gameObject.SetActive(false) );
    }
}
