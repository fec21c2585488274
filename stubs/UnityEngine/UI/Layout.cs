// Stand-in for UnityEngine.UI's layout: settings are held, the grid layout group places nothing; a rect marked
// for rebuild has its own layout controllers (size fitters) run after LateUpdate, and LayoutUtility answers from
// a Text's estimate.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutController { void SetLayoutHorizontal(); void SetLayoutVertical(); }
    public interface ILayoutSelfController : ILayoutController { }

    public abstract class LayoutGroup : UIBehaviour, ILayoutController
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    public static class LayoutRebuilder
    {
        static readonly List<RectTransform> s_Pending = new List<RectTransform>();

        public static void MarkLayoutForRebuild(RectTransform rect) { if (rect && !s_Pending.Contains(rect)) s_Pending.Add(rect); }

        internal static void RebuildPending()
        {
            var list = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var rect in list) if (rect && rect.gameObject.activeInHierarchy) Rebuild(rect);
        }

        internal static void Reset() { s_Pending.Clear(); }

        static void Rebuild(RectTransform rect)
        {
            var cs = rect.GetComponents<ILayoutController>();
            foreach (var c in cs) if (((Behaviour)c).isActiveAndEnabled) c.SetLayoutHorizontal();
            foreach (var c in cs) if (((Behaviour)c).isActiveAndEnabled) c.SetLayoutVertical();
        }
    }

    // No layout element sets a minimum here; the preferred size is a Text's estimate.
    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis) { return 0; }

        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            var t = rect ? rect.GetComponent<Text>() : null;
            return t ? (axis == 0 ? t.preferredWidth : t.preferredHeight) : 0;
        }
    }
}
