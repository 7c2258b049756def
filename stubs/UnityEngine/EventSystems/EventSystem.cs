// Stand-in for UnityEngine.EventSystems (EventSystem, event data, pointer and drag handler interfaces) (engine not available here).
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
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        public virtual void Reset() { m_Used = false; }
        public virtual void Use() { m_Used = true; }
        public virtual bool used => m_Used;
    }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public GameObject pointerEnter { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public InputButton button { get; set; }
        /// <summary>
        /// This stub gives Camera.main whenever the current raycast hit an object; Unity gives the
        /// event camera of the raycaster that made the hit.
        /// </summary>
        public Camera enterEventCamera => pointerCurrentRaycast.gameObject == null ? null : Camera.main;
        public Camera pressEventCamera => enterEventCamera;
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_systems = new List<EventSystem>();
        GameObject m_selected;

        public static EventSystem current
        {
            get { s_systems.RemoveAll(e => e == null); return s_systems.Count > 0 ? s_systems[s_systems.Count - 1] : null; }
            set { if (value == null) return; s_systems.Remove(value); s_systems.Add(value); }
        }

        /// <summary>
        /// Only stores the object here; Unity also sends deselect and select events to the old and
        /// new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { m_selected = selected; }
        /// <summary>
        /// Always false in this stub; Unity raycasts the UI at the pointer and reports a hit.
        /// </summary>
        public bool IsPointerOverGameObject() => false;

        protected override void OnEnable() { base.OnEnable(); current = this; }
        protected override void OnDisable() { s_systems.Remove(this); base.OnDisable(); }
    }
}
