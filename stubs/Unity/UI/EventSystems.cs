// Stand-in for Unity's event system (UnityEngine.EventSystems): pointer handler interfaces, event data, ExecuteEvents, plus PointerInput, the host's way to click and drag.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    /// <summary>
    /// This takes no EventSystem and has no used flag or Use method, unlike Unity's BaseEventData.
    /// </summary>
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Only Left can be named here; Unity also has Right and Middle.
        /// </summary>
        public enum InputButton { Left = 0 }

        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; } = InputButton.Left;
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }

        public override string ToString() { return "position " + position + ", delta " + delta + ", button " + button + ", clickCount " + clickCount; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            var t = data as T;
            if (t == null) throw new ArgumentException("Invalid type: " + data?.GetType() + " passed to event expecting " + typeof(T));
            return t;
        }

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d));

        private static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            var list = new List<T>();
            if (!go || !go.activeInHierarchy) return list;
            foreach (var c in go.GetComponents<Component>())
            {
                if (!c || !(c is T)) continue;
                var b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                list.Add((T)(object)c);
            }
            return list;
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var list = Handlers<T>(target);
            foreach (var h in list)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return list.Count > 0;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            var go = GetEventHandler<T>(root);
            if (go == null) return null;
            Execute(go, eventData, callbackFunction);
            return go;
        }

        public static bool CanHandle<T>(GameObject go) where T : IEventSystemHandler { return Handlers<T>(go).Count > 0; }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (!root) return null;
            for (var t = root.transform; t != null; t = t.parent)
                if (CanHandle<T>(t.gameObject)) return t.gameObject;
            return null;
        }
    }

    // Host API: the player's click and drag commands. Each step goes through ExecuteHierarchy from the target;
    // nothing reaches a target that is inactive in the hierarchy or under a CanvasGroup that does not block raycasts.
    public static class PointerInput
    {
        /// <summary>
        /// No raycast is made: raycastTarget and object bounds play no part, unlike Unity, where
        /// only graphics hit by the pointer ray receive events.
        /// </summary>
        public static bool Reachable(GameObject target)
        {
            return target && target.activeInHierarchy && CanvasGroup.AllowedBy(target.transform, g => g.blocksRaycasts);
        }

        private static PointerEventData NewData(GameObject target)
        {
            return new PointerEventData { pointerId = -1, button = PointerEventData.InputButton.Left, pointerEnter = target, rawPointerPress = target };
        }

        private static bool Send<T>(GameObject target, PointerEventData data, ExecuteEvents.EventFunction<T> f, Action<GameObject> handled = null) where T : IEventSystemHandler
        {
            if (!Reachable(target)) return false;
            var go = ExecuteEvents.ExecuteHierarchy(target, data, f);
            if (go == null) return false;
            handled?.Invoke(go);
            return true;
        }

        private static bool DoDown(GameObject target, PointerEventData d)
        {
            d.eligibleForClick = true;
            d.pressPosition = d.position;
            d.clickTime = Time.unscaledTime;
            d.pointerPress = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            return Send(target, d, ExecuteEvents.pointerDownHandler, g => d.pointerPress = g);
        }

        public static bool Down(GameObject target) { return DoDown(target, NewData(target)); }
        public static bool Up(GameObject target) { return Send(target, NewData(target), ExecuteEvents.pointerUpHandler); }

        /// <summary>
        /// The click goes through its own hierarchy search right after the up step, whereas Unity's
        /// input module clicks only when the release finds the same handler that took the press.
        /// </summary>
        public static bool Click(GameObject target)
        {
            var d = NewData(target);
            bool any = DoDown(target, d);
            any |= Send(target, d, ExecuteEvents.pointerUpHandler);
            d.clickCount = 1;
            any |= Send(target, d, ExecuteEvents.pointerClickHandler, g => d.pointerPress = g);
            d.eligibleForClick = false;
            return any;
        }

        /// <summary>
        /// The drag moves by the whole delta in one step, with no drag threshold and no
        /// initializePotentialDrag event as sent by Unity's input module.
        /// </summary>
        public static bool Drag(GameObject target, Vector2 delta)
        {
            var d = NewData(target);
            bool any = DoDown(target, d);
            d.eligibleForClick = false;
            d.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            d.delta = delta;
            d.position = d.pressPosition + delta;
            any |= Send(target, d, ExecuteEvents.beginDragHandler);
            d.dragging = true;
            any |= Send(target, d, ExecuteEvents.dragHandler, g => d.pointerDrag = g);
            any |= Send(target, d, ExecuteEvents.endDragHandler);
            d.dragging = false;
            d.delta = Vector2.zero;
            any |= Send(target, d, ExecuteEvents.pointerUpHandler);
            return any;
        }
    }
}
