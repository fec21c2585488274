/*
 * Spreads glyphs apart by adding _textSpacing times the glyph index to x, which leaves glyph 0 in
 * place. It writes through SetUIVertex into the helper's four vertices per quad instead of
 * rebuilding the stream.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Text))]
[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1.0f;
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0) return;
        List<UIVertex> ls = new List<UIVertex>();
        vh.GetUIVertexStream(ls);
        int count = vh.currentIndexCount;
        for (int i = 6; i < count; i++)
        {
            UIVertex uiv = ls[i];
            uiv.position += new Vector3(_textSpacing * ( i / 6 ), 0.0f, 0.0f);
            ls[i] = uiv;
            // Stream offsets 0 to 2 map to quad vertices 0 to 2, and offset 4 maps to vertex 3;
            // offsets 3 and 5 repeat these. For example, stream index 10 goes to vertex 7.
            if (i % 6 <= 2) vh.SetUIVertex(uiv, i / 6 * 4 + i % 6);
            if (i % 6 == 4) vh.SetUIVertex(uiv, i / 6 * 4 + i % 6 - 1);
        }
    }
}
