// Plain stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): the
// components keep their values and draw nothing; the host calls the drag handlers as the event
// system would.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class ScrollRect : MonoBehaviour
    {
        public Transform content { get; set; }
        public bool horizontal { get; set; } = true;
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
