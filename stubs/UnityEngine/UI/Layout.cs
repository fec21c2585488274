// Stand-in for UnityEngine.UI's layout and canvas components: settings are held, layout groups place nothing;
// a rect marked for rebuild has its own layout controllers (size fitters) run after LateUpdate, and LayoutUtility
// answers from a LayoutElement or a Text's estimate.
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
        public TextAnchor childAlignment { get; set; }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
        public enum Axis { Horizontal, Vertical }
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Corner startCorner { get; set; }
        public Axis startAxis { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout { get; set; }
        public float minWidth { get; set; } = -1;
        public float minHeight { get; set; } = -1;
        public float preferredWidth { get; set; } = -1;
        public float preferredHeight { get; set; } = -1;
        public float flexibleWidth { get; set; } = -1;
        public float flexibleHeight { get; set; } = -1;
    }

    public static class LayoutRebuilder
    {
        static readonly List<RectTransform> s_Pending = new List<RectTransform>();

        public static void MarkLayoutForRebuild(RectTransform rect) { if (rect && !s_Pending.Contains(rect)) s_Pending.Add(rect); }
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { Rebuild(layoutRoot); }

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

    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis)
        {
            var le = Element(rect);
            return le ? Mathf.Max(0, axis == 0 ? le.minWidth : le.minHeight) : 0;
        }

        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            var le = Element(rect);
            float p = le ? (axis == 0 ? le.preferredWidth : le.preferredHeight) : -1;
            if (p >= 0) return Mathf.Max(p, GetMinSize(rect, axis));
            var t = rect ? rect.GetComponent<Text>() : null;
            return Mathf.Max(t ? (axis == 0 ? t.preferredWidth : t.preferredHeight) : 0, GetMinSize(rect, axis));
        }

        public static float GetPreferredWidth(RectTransform rect) { return GetPreferredSize(rect, 0); }
        public static float GetPreferredHeight(RectTransform rect) { return GetPreferredSize(rect, 1); }

        static LayoutElement Element(RectTransform rect)
        {
            var le = rect ? rect.GetComponent<LayoutElement>() : null;
            return le && le.isActiveAndEnabled && !le.ignoreLayout ? le : null;
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
    }

    public class GraphicRaycaster : UIBehaviour { }
}
