/*
 * Adds a mirrored, fading copy of a Text's glyphs below the original, with a gap of distance.
 * ModifyMesh finds the mesh's vertical range, appends a reflected copy of every vertex, and
 * colours the copy from the text colour at its top to fully transparent at its bottom.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Text))]
[AddComponentMenu("UI/Effects/Mirror")]
public class MirrorText : BaseMeshEffect
{
    [Range(0, 30)]
    public float distance = 0;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }

        List<UIVertex> vertexs = new List<UIVertex>();
        vh.GetUIVertexStream(vertexs);

        UIVertex vertex;
        int num = vertexs.Count;
        float min = vertexs[0].position.y, max = vertexs[0].position.y;
        for (int i = 1; i < num; i++)
        {
            if (vertexs[i].position.y < min) min = vertexs[i].position.y;
            else if (vertexs[i].position.y > max) max = vertexs[i].position.y;
        }
        float fh = max - min;
        // baseY is where the reflected top edge lands. For example, min 0, max 30 and distance 5
        // give -35, so the copy runs from -5 (colour factor 1) down to -35 (factor 0).
        float baseY = 2f * min - max - distance;

        Color32 toc = GetComponent<Text>().color;
        Color32 buttom = new Color32(toc.r, toc.g, toc.b, 0);

        for (int i = 0; i < num; i++)
        {
            vertex = vertexs[i];
            (vertexs).Add(vertex);
            Vector3 v = vertex.position;
            v.y = -v.y + 2f * min - distance;
            vertex.position = v;
            vertex.color = Color32.Lerp(buttom, toc, ((vertex.position.y - baseY) / fh));
            vertexs[i + num] = vertex;
        }

        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexs);
    }
}
