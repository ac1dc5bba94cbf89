// Stand-in for Unity's UI event system: EventSystem, pointer event data and the pointer, drag and
// drop handler interfaces, with ExecuteEvents delivering an event to the first object up the
// hierarchy that handles it. Written from Unity's documented API.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public int pixelDragThreshold { get; set; } = 10;

        protected virtual void OnEnable() { if (current == null) current = this; }
        protected virtual void OnDisable() { if (current == this) current = null; }
    }

    public class BaseEventData
    {
        /// <summary>
        /// This stub drops the event system it is given; Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Only position, pointerPress and pointerDrag exist here, a small part of Unity's
        /// PointerEventData, which also carries the button, the delta and the raycast results.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public static class ExecuteEvents
    {
        /// <summary>Calls the handler on every behaviour of the object that implements it.</summary>
        public static bool Execute<T>(GameObject target, Action<T> call) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool any = false;
            foreach (T h in target.GetComponents<T>())
            {
                if (h is Behaviour b && !b.isActiveAndEnabled) continue;
                any = true;
                try { call(h); }
                catch (Exception e) { Runtime.LogException(e); }
            }
            return any;
        }
        /// <summary>The first object from target up its parents that handles the event.</summary>
        public static GameObject GetEventHandler<T>(GameObject target) where T : IEventSystemHandler
        {
            for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
                foreach (T h in t.gameObject.GetComponents<T>())
                    if (!(h is Behaviour b) || b.isActiveAndEnabled) return t.gameObject;
            return null;
        }
        public static GameObject ExecuteHierarchy<T>(GameObject target, Action<T> call) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(target);
            if (handler != null) Execute(handler, call);
            return handler;
        }
    }
}
