// Stand-in for UnityEngine.EventSystems (Unity UI): event data, the pointer/drag handler interfaces and
// UIBehaviour; the host calls the handlers directly (there is no event system or raycasting).
namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 delta { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour { }
}
