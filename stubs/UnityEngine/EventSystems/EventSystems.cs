// Stand-in for UnityEngine.EventSystems: UIBehaviour, pointer event data and handler interfaces, plus PointerSim, the host's and tests' pointer.
using System;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnRectTransformDimensionsChange() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        protected override void OnEnable() { if (current == null) current = this; }
        protected override void OnDisable() { if (current == this) current = null; }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The eventSystem argument is dropped in this stub, unlike Unity, where BaseEventData
        /// keeps it and uses it for its input module and selected object.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Only Left exists in this stub, unlike Unity, which also defines Right and Middle.
        /// </summary>
        public enum InputButton { Left }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public InputButton button { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    // Stand-in only: delivers a pointer event to the active, enabled handlers on go; when go has none, to the
    // nearest ancestor that has one (as a raycast hit on a child reaches its Button). Returns whether any ran.
    public static class PointerSim
    {
        public static bool Click(GameObject go) { return Send<IPointerClickHandler>(go, (h, e) => h.OnPointerClick(e)); }
        public static bool Down(GameObject go) { return Send<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e)); }
        public static bool Up(GameObject go) { return Send<IPointerUpHandler>(go, (h, e) => h.OnPointerUp(e)); }
        public static bool Enter(GameObject go) { return Send<IPointerEnterHandler>(go, (h, e) => h.OnPointerEnter(e)); }
        public static bool Exit(GameObject go) { return Send<IPointerExitHandler>(go, (h, e) => h.OnPointerExit(e)); }

        static bool Send<T>(GameObject go, Action<T, PointerEventData> call) where T : class
        {
            if (!go || !go.activeInHierarchy) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                bool any = false;
                foreach (var c in t.GetComponents<Component>())
                {
                    var h = c as T;
                    if (h == null || !c || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
                    any = true;
                    call(h, new PointerEventData(EventSystem.current) { position = Input.mousePosition });
                }
                if (any) return true;
            }
            return false;
        }
    }
}
