// Stand-in for UnityEngine.EventSystems (event system, pointer data, handler interfaces) (engine stand-in run headless by host/).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    /// <summary>Inert: nothing raycasts here; the host calls the handler interfaces directly.</summary>
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(e => e == null);
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
        }

        void OnEnable() => s_Systems.Add(this);
        void OnDisable() => s_Systems.Remove(this);
    }

    public class StandaloneInputModule : MonoBehaviour
    {
    }

    /// <summary>Carries nothing: the handlers the game implements read no event data.</summary>
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }
}
