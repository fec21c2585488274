/*
 * Rearranges a horizontal Text layout into vertical columns. Each six-vertex glyph quad is moved
 * so that its centre goes from (x, y) to (y, -x), with no rotation, and the mesh is then rebuilt
 * from the changed stream.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Text))]
[AddComponentMenu("UI/Effects/VerticalText")]
public class VerticalText : BaseMeshEffect
{
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0) { return; }
        List<UIVertex> vertts = new List<UIVertex>();
        vh.GetUIVertexStream(vertts);

        // One quad (6 vertices) per drawn glyph; spaces and rich-text tags draw none.
        for (int i = 0; i < vertts.Count / 6; i++)
        {
            UIVertex uiLD = vertts[i * 6];
            UIVertex uiRD = vertts[i * 6 + 2];
            Vector3 pos = Vector3.Lerp(uiLD.position, uiRD.position, 0.5f);
            Matrix4x4 mat = Matrix4x4.TRS(pos * -1, Quaternion.identity, Vector3.one);//把字符平移到原点
            // Only the centre moves, so each glyph stays upright. A centre at (30, -20) goes to
            // (-20, -30): later glyphs go further down and later lines further left.
            Matrix4x4 r90 = Matrix4x4.TRS(new Vector3(pos.y, -pos.x, pos.z), Quaternion.identity, Vector3.one);//围绕原点旋转90度
            Matrix4x4 m = r90 * mat;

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
