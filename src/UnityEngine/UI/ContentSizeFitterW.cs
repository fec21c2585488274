/*
 * A content size fitter that resizes its RectTransform on each axis to the layout's minimum or
 * preferred size, with optional caps on preferred width and height. The layout system calls
 * SetLayoutHorizontal and then SetLayoutVertical. The horizontal pass clears the driven-property
 * tracker, and each pass registers again the size delta it drives. SetDirty runs on enable, on
 * fit-mode changes and on dimension changes, and queues a rebuild only while the component is
 * active.
 */
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [AddComponentMenu("Layout/Content Size Fitter W", 141), ExecuteInEditMode, RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitterW : UIBehaviour, ILayoutSelfController
    {
        [SerializeField]
        protected FitMode m_HorizontalFit;
        [SerializeField]
        protected FitMode m_VerticalFit;

        [System.NonSerialized]
        private RectTransform m_Rect;
        private DrivenRectTransformTracker m_Tracker;

        /// <summary>
        /// The caps apply only in PreferredSize mode and only when positive; -1 or 0 means no cap.
        /// A preferred width of 500 with limitWidth 300 gives width 300.
        /// </summary>
        public float limitWidth = -1;
        public float limitHeight = -1;

        protected ContentSizeFitterW()
        {
        }

        public FitMode horizontalFit { get { return m_HorizontalFit; } set { m_HorizontalFit = value; SetDirty(); } }
        public FitMode verticalFit { get { return m_VerticalFit; } set { m_VerticalFit = value; SetDirty(); } }

        /// <summary>
        /// The RectTransform is fetched once and then cached in m_Rect.
        /// </summary>
        private RectTransform rectTransform { get { if (m_Rect == null) m_Rect = GetComponent<RectTransform>(); return m_Rect; } }
        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }
        protected override void OnDisable()
        {
            // Clearing the tracker releases the driven size deltas for editing, and the rebuild
            // lets the layout recalculate without this fitter.
            m_Tracker.Clear();
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }
        protected override void OnRectTransformDimensionsChange()
        {
            SetDirty();
        }
        private void HandleSelfFittingAlongAxis(int axis)
        {
            // Axis 0 is horizontal and axis 1 is vertical, matching RectTransform.Axis.
            FitMode fitting = (axis == 0 ? horizontalFit : verticalFit);
            if (fitting == FitMode.Unconstrained)
            {
                return;
            }

            // Registering marks the size delta as driven by this component, so the inspector locks
            // it.
            m_Tracker.Add(this, rectTransform, (axis == 0 ? DrivenTransformProperties.SizeDeltaX : DrivenTransformProperties.SizeDeltaY));
            if (fitting == FitMode.MinSize)
            {
                // m_Rect is not null here because the rectTransform getter in the line above has
                // already filled it.
                rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, LayoutUtility.GetMinSize(m_Rect, axis));
            }
            else
            {
                float newSize = LayoutUtility.GetPreferredSize(m_Rect, axis);
                if (axis == 0 && limitWidth > 0)
                {
                    newSize = Mathf.Min(limitWidth, newSize);
                }
                if (axis == 1 && limitHeight > 0)
                {
                    newSize = Mathf.Min(limitHeight, newSize);
                }
                rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, newSize);
            }
        }
        public virtual void SetLayoutHorizontal()
        {
            // The clear happens only in the horizontal pass, so the vertical pass must follow it
            // in the same rebuild, or the vertical registration is lost.
            m_Tracker.Clear();
            HandleSelfFittingAlongAxis(0);
        }
        public virtual void SetLayoutVertical()
        {
            HandleSelfFittingAlongAxis(1);
        }
        protected void SetDirty()
        {
            // Inactive components queue nothing; OnEnable calls SetDirty again when they return.
            if (!IsActive())
                return;

            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }
    }
}
