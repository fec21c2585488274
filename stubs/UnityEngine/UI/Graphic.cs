// Stand-in for UnityEngine.UI's graphics (Graphic, Text, Image), VertexHelper and mesh effects: Text builds one quad per
// visible character and passes it through the IMeshModifier components beside it; the result is kept in Graphic.mesh.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        bool m_VertsDirty = true;
        List<UIVertex> m_Mesh = new List<UIVertex>();

        public virtual Color color { get { return m_Color; } set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer
        {
            get { var cr = GetComponent<CanvasRenderer>(); return cr ? cr : gameObject.AddComponent<CanvasRenderer>(); }
        }

        // Stand-in: the vertices as drawn (a triangle stream, 6 per quad), after every mesh effect; rebuilt in
        // LateUpdate after a change, or here when read before that.
        public List<UIVertex> mesh { get { if (m_VertsDirty) Rebuild(); return m_Mesh; } }

        public virtual void SetVerticesDirty() { m_VertsDirty = true; }
        public virtual void SetLayoutDirty() { LayoutRebuilder.MarkLayoutForRebuild(rectTransform); }
        public virtual void SetAllDirty() { SetVerticesDirty(); SetLayoutDirty(); }

        protected override void Awake() { _ = canvasRenderer; }
        protected override void OnEnable() { SetAllDirty(); }

        void LateUpdate() { if (m_VertsDirty) Rebuild(); }

        void Rebuild()
        {
            m_VertsDirty = false;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var m in GetComponents<IMeshModifier>()) m.ModifyMesh(vh);
            vh.GetUIVertexStream(m_Mesh);
        }

        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public class Text : Graphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] float m_LineSpacing = 1;
        [SerializeField] bool m_RichText = true;
        [SerializeField] TextAnchor m_Alignment;
        TextGenerator m_Generator;
        static readonly Regex s_Tags = new Regex(@"</?(b|i|size|color|material|quad)\b[^>]*>");

        public virtual string text
        {
            get { return m_Text; }
            set { value = value ?? ""; if (m_Text == value) return; m_Text = value; SetVerticesDirty(); SetLayoutDirty(); }
        }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; SetVerticesDirty(); } }
        public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; SetVerticesDirty(); } }
        public bool supportRichText { get { return m_RichText; } set { m_RichText = value; SetVerticesDirty(); } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; SetVerticesDirty(); } }

        public TextGenerator cachedTextGenerator { get { var unused = mesh; return m_Generator ??= new TextGenerator(); } }

        // Estimates: half the font size per Latin character, the full size per wide (CJK) one.
        public float preferredWidth
        {
            get { float w = 0; foreach (var line in Shown().Split('\n')) { float x = 0; foreach (char c in line) x += Advance(c); w = Mathf.Max(w, x); } return w; }
        }
        public float preferredHeight { get { return Shown().Split('\n').Length * fontSize * lineSpacing; } }

        string Shown() { return supportRichText ? s_Tags.Replace(m_Text ?? "", "") : m_Text ?? ""; }
        float Advance(char c) { return char.IsControl(c) ? 0 : c >= 0x2E80 ? fontSize : fontSize * 0.5f; }

        // Laid out from the rect's top-left corner going right and down; lines break at '\n', and when the rect
        // has a width, before a character that would pass it.
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var rt = rectTransform;
            float width = rt ? rt.rect.width : 0;
            float size = fontSize, lineHeight = fontSize * lineSpacing, x = 0, y = 0;
            int count = 0;
            Color32 c32 = color;
            var quad = new UIVertex[4];
            foreach (char c in Shown())
            {
                float w = Advance(c);
                // Lines start at the left edge whatever the alignment: m_Alignment is held but
                // never read here, while Unity places each line by it.
                if (c == '\n' || (width > size && x > 0 && x + w > width)) { x = 0; y -= lineHeight; if (c == '\n') continue; }
                if (!char.IsWhiteSpace(c) && !char.IsControl(c))
                {
                    for (int i = 0; i < 4; i++) { quad[i] = UIVertex.simpleVert; quad[i].color = c32; }
                    quad[0].position = new Vector3(x, y); quad[1].position = new Vector3(x + w, y);
                    quad[2].position = new Vector3(x + w, y - size); quad[3].position = new Vector3(x, y - size);
                    vh.AddUIVertexQuad(quad);
                    count++;
                }
                x += w;
            }
            m_Generator ??= new TextGenerator();
            m_Generator.characterCountVisible = count;
        }
    }

    /// <summary>
    /// Image never overrides OnPopulateMesh, so its mesh is empty; Unity's Image draws at least a
    /// quad over its rect, even with no sprite.
    /// </summary>
    public class Image : Graphic
    {
        [SerializeField] float m_FillAmount = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }

    // Quads are 4 vertices and two triangles (0,1,2) and (2,3,0); the stream form has 6 vertices per quad.
    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public int currentVertCount { get { return m_Verts.Count; } }
        public int currentIndexCount { get { return m_Indices.Count; } }

        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
        public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = m_Verts.Count;
            for (int i = 0; i < 4; i++) m_Verts.Add(verts[i]);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            foreach (var v in verts) { m_Indices.Add(m_Verts.Count); m_Verts.Add(v); }
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Verts[i]);
        }

        public void SetUIVertex(UIVertex vertex, int i) { m_Verts[i] = vertex; }
    }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public Graphic graphic { get { return GetComponent<Graphic>(); } }
        protected override void OnEnable() { var g = graphic; if (g) g.SetVerticesDirty(); }
        protected override void OnDisable() { var g = graphic; if (g) g.SetVerticesDirty(); }
        public abstract void ModifyMesh(VertexHelper vh);
    }

    // Inert here: the outline copies are not added to the mesh.
    public class Outline : BaseMeshEffect
    {
        public override void ModifyMesh(VertexHelper vh) { }
    }
}
