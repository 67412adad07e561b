/*
 * Moves this UI object by the pointer's drag delta each drag event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class DragNDrop : MonoBehaviour, IDragHandler
{
    public void OnDrag(PointerEventData eventData) => transform.position += (Vector3)eventData.delta;

    void Reset()
    {
        Image image = GetComponent<Image>();
        // Alpha 0 hides the Image while it still receives drag events.
        image.color = image.color.Alpha(0f);
    }
}
