// Stand-in for Unity's event system: the trigger that holds a tap, and the drag interfaces.
using System;

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }

    /// <summary>Holds the tap that the scene wires; a disabled trigger ignores taps.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public Action onTap;
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
