/*
 * Bends a UI Text's glyphs onto a circular arc of the given radius. ModifyMesh reads the triangle
 * stream with six vertices per visible glyph, moves each glyph's centre to the origin, turns it to
 * face outward, then places it on the arc, spreading glyphs evenly on both sides of the circle's
 * top. The mesh is then rebuilt from the changed stream.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

[AddComponentMenu("UI/Effects/CircleText")]
public class CircleText : BaseMeshEffect
{
    public int radius = 50;
    public float spaceCoff = 1.0f;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0) { return; }
        if (radius == 0) { Debug.LogWarning("radius could not be zero!"); return; }
        List<UIVertex> vertts = new List<UIVertex>();
        vh.GetUIVertexStream(vertts);

        Text text = GetComponent<Text>();
        TextGenerator gen = text.cachedTextGenerator;

        float distance = Mathf.PI * radius * 2;
        float ac = text.fontSize / distance * spaceCoff;//每个字符的弧长之比。
        // The angle per glyph works out to fontSize*spaceCoff/radius radians: fontSize 20 with
        // radius 50 gives 0.4 rad, about 23 degrees, between glyph centres.
        float awDeltaAngle = Mathf.PI * 2 * ac;

        // center is the glyph index that lands at the top of the circle. Five glyphs give 2; four
        // glyphs give 1.5, which puts the top between glyphs 1 and 2.
        float center = (gen.characterCountVisible / 2.0f) - 0.5f;
        for (int i = 0; i < gen.characterCountVisible; i++)
        {
            //每组双三角形一共六个顶点。
            UIVertex uiLD = vertts[i * 6];
            UIVertex uiRT = vertts[i * 6 + 1];
            UIVertex uiRD = vertts[i * 6 + 2];
            UIVertex uiLT = vertts[i * 6 + 4];

            //首先，求得字符左下和右上顶点的中点，移动坐标使得该点移动至原点。
            Vector3 pos = Vector3.Lerp(uiLD.position, uiRD.position, 0.5f);
            Matrix4x4 m0 = Matrix4x4.TRS(pos * -1, Quaternion.identity, Vector3.one);//把字符平移到原点

            //求得当前字符应处的弧度。
            float aw = Mathf.PI / 2 + (center - i) * awDeltaAngle;
            Vector3 vw = new Vector3(Mathf.Cos(aw), Mathf.Sin(aw), 0) * radius;
            // Subtracting 90 degrees keeps the top glyph upright; every other glyph tilts so its
            // up direction points away from the circle's centre.
            Quaternion q = Quaternion.Euler(0, 0, aw * 180 / Mathf.PI - 90);
            Matrix4x4 m1 = Matrix4x4.TRS(Vector3.zero, q, Vector3.one);//围绕原点旋转字符
            Matrix4x4 m2 = Matrix4x4.TRS(vw, Quaternion.identity, Vector3.one);//移动到既定弧度上

            // The matrices apply right to left: move the centre to the origin, rotate, then move
            // to the point on the arc.
            Matrix4x4 m = m2 * m1 * m0;
            for (int j = 0; j < 6; j++)
            {//把所有变换应用到该字符的所有顶点上。
                UIVertex uiVertex = vertts[i * 6 + j];
                uiVertex.position = m.MultiplyPoint(uiVertex.position);
                vertts[i * 6 + j] = uiVertex;
            }
        }

        vh.Clear();
        vh.AddUIVertexTriangleStream(vertts);
    }
}
