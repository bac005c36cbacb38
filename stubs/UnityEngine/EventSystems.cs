// Stand-in for Unity's event system interfaces (UnityEngine.EventSystems): the pointer handlers a
// UI component implements and the event data passed to them. The host calls the handlers.
namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
