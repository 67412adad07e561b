/*
 * Keeps each tutorial's state in PlayerPrefs under its id, stored as the int value of State, which
 * is 0 (Wait) when never set. UpdateTutorial shows each tutorial's object only while it is
 * Playing, and the shared panel while any tutorial is Playing. Awake and ClearTutorial both
 * refresh the view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoreTutorial : MonoBehaviour
{
    public const string TIER_SELECT = "TIER_SELECT";

    public enum State
    {
        Wait,
        Playing,
        Cleared
    }

    [SerializeField] private GameObject tutorialPanel;
    [Header("Else")]
    [SerializeField] private GameObject tierSelectObject;

    public static State GetTutorial(string tutorialId)
    {
        var res = PlayerPrefs.GetInt(tutorialId, 0);
        return (State)res;
    }

    public static void TryStartTutorial(string tutorialId)
    {
        var res = GetTutorial(tutorialId);

        // A cleared tutorial never restarts; Wait or Playing becomes Playing. Because this method
        // is static, it does not refresh any open view.
        if (res != State.Cleared)
        {
            PlayerPrefs.SetInt(tutorialId, (int)State.Playing);
        }
    }

    public void ClearTutorial(string tutorialId)
    {
        PlayerPrefs.SetInt(tutorialId, (int)State.Cleared);

        UpdateTutorial();
    }

    private void Awake()
    {
        UpdateTutorial();
    }

    public void UpdateTutorial()
    {
        // Maps each tutorial id to the object it shows, so a new tutorial needs an entry here.
        var items = new Dictionary<string, GameObject>()
        {
            { TIER_SELECT, tierSelectObject }
        };
   
        foreach(var kv in items)
        {
            kv.Value.gameObject.SetActive(GetTutorial(kv.Key) == State.Playing);
        }

        var show = items.Keys.Any(tuto => GetTutorial(tuto) == State.Playing);
        tutorialPanel.gameObject.SetActive(show);
    }
}
