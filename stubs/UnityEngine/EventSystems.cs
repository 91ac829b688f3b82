// Stand-in for Unity's UnityEngine.EventSystems: plain working replacement, not Unity's code.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    /// <summary>
    /// Sends no pointer events; Unity's EventSystem raycasts input and calls the handlers.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; internal set; }

        void OnEnable()
        {
            current = this;
        }

        void OnDisable()
        {
            if (ReferenceEquals(current, this)) current = null;
        }
    }

    // The game only counts the results.
    public struct RaycastResult
    {
    }
}
