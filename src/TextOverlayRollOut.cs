/*
 * Reveals text one glyph at a time: earlier glyphs stay, later ones are dropped, and the current
 * glyph spins one full turn about its centre while it fades in from alpha 32. The spin is about z,
 * or about x when VerticalText is present.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Text))]
[AddComponentMenu("UI/Effects/TextOverlayRollOut")]
public class TextOverlayRollOut : TextEffectBase
{
    #region methold
    public override void TextEffect(List<UIVertex> uivLs)
    {
        // Example: with 24 vertices at rate 0.6, count is 14.4, linePos is 12 (glyph 2), endPos is
        // 18, and af is 0.4, so glyph 2 is at 144 degrees and 40% faded in.
        float count = _timeRate * uivLs.Count;
        int index = Mathf.FloorToInt(count);
        int linePos = 6 * (index / 6);
        int endPos = Mathf.Clamp(linePos + 6, 0, uivLs.Count);
        uivLs.RemoveRange(endPos, uivLs.Count - endPos);
        Vector3 center = Center( linePos / 6, uivLs);
        Matrix4x4 m0 = Matrix4x4.TRS(center * -1, Quaternion.identity, Vector3.one);//把字符平移到原点
        Matrix4x4 m2 = Matrix4x4.TRS(center, Quaternion.identity, Vector3.one);//平移回字符中心
        float af = (count - linePos) / 6.0f;
        Quaternion rotation = Quaternion.Euler(_bVertical ? af * 360 : 0, 0, _bVertical ? 0 : af * 360);
        Matrix4x4 m1 = Matrix4x4.TRS(Vector3.zero, rotation, Vector3.one);//围绕原点旋转
        Matrix4x4 m = m2 * m1 * m0;
        for (int i = linePos; i < linePos + 6 && i < uivLs.Count; i++)
        {
            UIVertex uiv = uivLs[i];
            Color32 co = uiv.color;
            co.a = 32;
            uiv.position = m.MultiplyPoint(uiv.position);
            uiv.color = Color.Lerp(co, uiv.color, af);
            uivLs[i] = uiv;
        }
        return;
    }
    #endregion
}
