// Stand-in for UnityEngine's UI and text module types (namespace UnityEngine): held values only, no rendering.
using System;

namespace UnityEngine
{
    // Unity's value for the one anchor the code names.
    public enum TextAnchor { MiddleCenter = 4 }

    [Flags]
    public enum DrivenTransformProperties { SizeDeltaX = 4096, SizeDeltaY = 8192 }

    public struct DrivenRectTransformTracker
    {
        public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties) { }
        public void Clear() { }
    }

    // Filled by Text when it builds its mesh.
    public class TextGenerator
    {
        public int characterCountVisible { get; internal set; }
    }

    [Serializable]
    public class RectOffset
    {
        public int top, bottom;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;

        public static UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255) };
    }

    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        public void SetColor(Color color) { m_Color = color; }
        public void SetAlpha(float alpha) { m_Color.a = alpha; }
        public float GetAlpha() { return m_Color.a; }
    }
}
