/*
 * When a collider tagged "Champion" enters this trigger, the current stage receives eventId, and
 * then the listed objects are switched on or off. The current stage must be a QuestStage, or the
 * cast throws.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class ArriveStageEvent : MonoBehaviour
{
    [Header("Event")]
    [SerializeField] private string eventId;
    [SerializeField] private bool playOnce;
    [SerializeField] private GameObject[] enableObjects;
    [SerializeField] private GameObject[] disableObjects;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "Champion") return;
        var stage = (QuestStage)StageManager.instance.stage;
        stage.Event(eventId);

        // Deactivating this object does not stop the method, so the object lists below are still
        // toggled.
        if (playOnce) this.gameObject.SetActive(false);

        if (enableObjects != null && enableObjects.Length != 0)
        {
            enableObjects.ForEach(e => e.gameObject.SetActive(true));
        }

        if (disableObjects != null && disableObjects.Length != 0)
        {
            disableObjects.ForEach(d => d.gameObject.SetActive(false));
        }
    }
}
