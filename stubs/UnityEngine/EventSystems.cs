// Stand-in for Unity's UnityEngine.EventSystems: the pointer handler interfaces, PointerEventData,
// ExecuteEvents, and an EventSystem whose raycast hits UI graphics by their rects and whose Update
// plays Unity's standard input module from Input (hover, press, click, drag and drop).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Each frame, Update on the current EventSystem reads Input and raycasts the scene's UI
    /// graphics for the front-most hit. It then drives enter and exit, press, drag and release
    /// through ExecuteEvents, which finds handler components on an object or up its parents.
    /// PointerEventData carries the pointer's state from frame to frame. The press keeps the click
    /// handler it found, so a release only clicks that same one.
    /// </summary>
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) => this.eventSystem = eventSystem;

        public EventSystem eventSystem { get; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }
        public InputButton button { get; set; } = InputButton.Left;
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        /// <summary>The objects the pointer has entered, the hit and its parents.</summary>
        public List<GameObject> hovered { get; } = new List<GameObject>();
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public int index;
        public Vector2 screenPosition;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        private static PointerEventData Pointer(BaseEventData data) => (PointerEventData)data;

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(Pointer(d));
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(Pointer(d));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(Pointer(d));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(Pointer(d));
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(Pointer(d));
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, d) => h.OnInitializePotentialDrag(Pointer(d));
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(Pointer(d));
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(Pointer(d));
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(Pointer(d));
        public static EventFunction<IDropHandler> dropHandler { get; } = (h, d) => h.OnDrop(Pointer(d));
        public static EventFunction<IScrollHandler> scrollHandler { get; } = (h, d) => h.OnScroll(Pointer(d));

        /// <summary>
        /// Calls the functor on every component of the target that is a T (a Behaviour only when it
        /// is active and enabled, as Unity does); true when there was one.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null)
                return false;
            bool handled = false;
            foreach (Component component in target.GetComponents<Component>())
            {
                if (!ShouldSendTo<T>(component))
                    continue;
                handled = true;
                try
                {
                    functor((T)(object)component, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handled;
        }

        /// <summary>Executes on the first object up the parent chain that handles T; returns it.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            Execute(handler, eventData, callbackFunction);
            return handler;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            if (go == null)
                return false;
            foreach (Component component in go.GetComponents<Component>())
                if (ShouldSendTo<T>(component))
                    return true;
            return false;
        }

        /// <summary>The first object up the parent chain, from root, that has a T.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null)
                return null;
            for (Transform t = root.transform; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject))
                    return t.gameObject;
            return null;
        }

        private static bool ShouldSendTo<T>(Component component) =>
            component is T && (component is not Behaviour behaviour || behaviour.isActiveAndEnabled);
    }

    public class EventSystem : MonoBehaviour
    {
        /// <summary>Moved this far from the press, in pixels, the pointer starts a drag.</summary>
        public const float DragThreshold = 10f;

        /// <summary>
        /// Read-only here and not used by the drag test; Unity's pixelDragThreshold is settable and
        /// is what its input module checks.
        /// </summary>
        public int pixelDragThreshold => (int)DragThreshold;

        private static readonly List<EventSystem> _enabled = new List<EventSystem>();
        private static EventSystem _current;
        private readonly List<RaycastResult> _hits = new List<RaycastResult>();
        private PointerEventData _pointer;
        private GameObject _pressedClickHandler;

        /// <summary>The most recently enabled event system that is still enabled.</summary>
        public static EventSystem current
        {
            get => _current;
            set => _current = value;
        }

        private void OnEnable()
        {
            _enabled.Remove(this);
            _enabled.Add(this);
            _current = this;
        }

        private void OnDisable()
        {
            _enabled.Remove(this);
            if (_current == this)
                _current = _enabled.Count > 0 ? _enabled[^1] : null;
        }

        private void OnDestroy() => OnDisable();

        /// <summary>
        /// Every active object with an enabled raycast-target Graphic whose rect (world position ±
        /// sizeDelta/2) holds the point and that no CanvasGroup above it blocks; front-most first.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject go in SceneRegistry.AllObjects())
                if (IsHit(go, eventData.position))
                    raycastResults.Add(new RaycastResult { gameObject = go, screenPosition = eventData.position });
            raycastResults.Reverse();
            for (int i = 0; i < raycastResults.Count; i++)
            {
                RaycastResult hit = raycastResults[i];
                hit.index = i;
                raycastResults[i] = hit;
            }
        }

        private static bool IsHit(GameObject go, Vector2 point)
        {
            if (!go.activeInHierarchy || go.transform is not RectTransform rect)
                return false;
            bool target = false;
            foreach (Graphic graphic in go.GetComponents<Graphic>())
                target |= graphic.enabled && graphic.raycastTarget;
            if (!target)
                return false;
            Vector2 centre = rect.position;
            // The rect is centred on the position and sized by sizeDelta, so pivot, anchors, scale
            // and rotation are ignored, unlike Unity's raycaster, which tests the RectTransform's
            // real corners.
            Vector2 half = rect.sizeDelta / 2;
            if (point.x < centre.x - half.x || point.x > centre.x + half.x || point.y < centre.y - half.y || point.y > centre.y + half.y)
                return false;
            for (Transform t = rect; t != null; t = t.parent)
                foreach (CanvasGroup group in t.gameObject.GetComponents<CanvasGroup>())
                    if (group.enabled && !group.blocksRaycasts)
                        return false;
            return true;
        }

        /// <summary>Unity's standard input module for the mouse's left button.</summary>
        private void Update()
        {
            if (current != this)
                return;
            _pointer ??= new PointerEventData(this);
            PointerEventData p = _pointer;
            Vector2 position = Input.mousePosition;
            p.delta = position - p.position;
            p.position = position;
            // The scroll delta is recorded but no scroll event is sent, while Unity's module sends
            // one up the hierarchy when it is nonzero; only the left button is read, and there is
            // no touch.
            p.scrollDelta = Input.mouseScrollDelta;
            p.button = PointerEventData.InputButton.Left;
            RaycastAll(p, _hits);
            p.pointerCurrentRaycast = _hits.Count > 0 ? _hits[0] : default;
            GameObject hit = p.pointerCurrentRaycast.gameObject;

            HandleEnterExit(p, hit);
            if (Input.GetMouseButtonDown(0))
                Press(p, hit);
            if (Input.GetMouseButtonUp(0))
                Release(p, hit);
            else if (Input.GetMouseButton(0))
                Drag(p);
        }

        /// <summary>Exits the old hit and its parents, enters the new one and its parents, sparing the parents they share.</summary>
        private static void HandleEnterExit(PointerEventData p, GameObject hit)
        {
            if (p.pointerEnter == hit && (hit != null || p.hovered.Count == 0))
                return;
            var chain = new List<GameObject>();
            if (hit != null)
                for (Transform t = hit.transform; t != null; t = t.parent)
                    chain.Add(t.gameObject);
            GameObject[] previous = p.hovered.ToArray();
            p.hovered.Clear();
            foreach (GameObject old in previous)
            {
                if (old != null && chain.Contains(old))
                    p.hovered.Add(old);
                else
                    ExecuteEvents.Execute(old, p, ExecuteEvents.pointerExitHandler);
            }
            p.pointerEnter = hit;
            foreach (GameObject go in chain)
            {
                if (p.hovered.Contains(go))
                    continue;
                p.hovered.Add(go);
                ExecuteEvents.Execute(go, p, ExecuteEvents.pointerEnterHandler);
            }
        }

        private void Press(PointerEventData p, GameObject hit)
        {
            // Unlike Unity, a press here sets no click count or click time and does not change the
            // selected object.
            p.pressPosition = p.position;
            p.eligibleForClick = true;
            p.dragging = false;
            p.delta = Vector2.zero;
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(hit, p, ExecuteEvents.pointerDownHandler);
            _pressedClickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            if (pressed == null)
                pressed = _pressedClickHandler;
            p.pointerPress = pressed;
            p.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
            if (p.pointerDrag != null)
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.initializePotentialDrag);
        }

        private static void Drag(PointerEventData p)
        {
            if (p.pointerDrag == null)
                return;
            if (!p.dragging && (p.position - p.pressPosition).magnitude > DragThreshold)
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.beginDragHandler);
                p.dragging = true;
                p.eligibleForClick = false;
            }
            if (p.dragging)
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.dragHandler);
        }

        private void Release(PointerEventData p, GameObject hit)
        {
            ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            if (p.eligibleForClick && clickHandler != null && clickHandler == _pressedClickHandler)
                ExecuteEvents.Execute(clickHandler, p, ExecuteEvents.pointerClickHandler);
            if (p.dragging && p.pointerDrag != null)
            {
                ExecuteEvents.ExecuteHierarchy(hit, p, ExecuteEvents.dropHandler);
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.endDragHandler);
            }
            p.eligibleForClick = false;
            p.pointerPress = null;
            p.pointerDrag = null;
            p.dragging = false;
            _pressedClickHandler = null;
        }
    }
}
