// Stand-in for Unity's UnityEngine.EventSystems: plain working replacement, not Unity's code.
using System.Collections.Generic;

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

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable()
        {
            current = this;
        }

        void OnDisable()
        {
            if (ReferenceEquals(current, this)) current = null;
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public abstract class BaseRaycaster : MonoBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }
}
