/*
 * Reveals text line by line by spreading glyphs out of a stack. Glyphs past the current line are
 * dropped. The current glyph slides from the previous glyph's position to its own while fading in
 * from alpha 32. The line's later glyphs ride faintly on top of the current glyph. Motion is along
 * x, or along y when VerticalText is present.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Text))]
[AddComponentMenu("UI/Effects/TextOverlaySpread")]
public class TextOverlaySpread : TextEffectBase
{
    bool _flyEffect = false;
    
    #region methold
    public override void TextEffect(List<UIVertex> uivLs)
    {
        float count = _timeRate * uivLs.Count;
        // Cuts at the first glyph of the next line, so only the current line's unrevealed glyphs
        // remain to stack.
        int endPos = FindNextLine(count, uivLs);
        uivLs.RemoveRange(endPos, uivLs.Count - endPos);
        int index = Mathf.FloorToInt(count);
        int curpos = 6 * (index / 6);

        // For glyph 0 this asks for glyph -1, which Center clamps to glyph 0, so the first glyph
        // fades in place.
        Vector3 ap = Center(  curpos / 6 - 1, uivLs);
        float af = ((float)(count - curpos)) / 6.0f;

        Vector3 cp = Center( curpos / 6, uivLs);
        // With _flyEffect false, the first glyph of a new line does not slide in from the end of
        // the previous line.
        if (!_flyEffect && IsChangeLine(Center( curpos / 6, uivLs), ap))
        {
            ap = cp;
        }

        for (int i = curpos; i < curpos + 6 && i < uivLs.Count; i++)
        {
            UIVertex uiv = AlignToAP(uivLs[i], cp, ap, af);
            uivLs[i] = uiv;
        }

        // This is read after the current glyph has moved, so the later glyphs follow its animated
        // position.
        ap = Center(  curpos / 6, uivLs);
        for (int i = curpos + 6; i < uivLs.Count; i += 6)
        {
            int given = i / 6;
            Vector3 posCenter = Center(given, uivLs);
            for (int j = 0; j < 6; j++)
            {
                UIVertex uiv = AlignToAP(uivLs[i + j], posCenter, ap, 0);
                uivLs[i + j] = uiv;
            }
        }
    }

    /// <summary>
    /// Returns the vertex index of the first glyph, scanning from vertex outing, whose centre is on
    /// a different line from the glyph at outing, or the list length if there is none.
    /// </summary>
    int FindNextLine(float outing, List<UIVertex> ls)
    {
        int start = Mathf.FloorToInt(outing);
        if (start < ls.Count)
        {
            Vector3 ap = Center(start / 6, ls);
            for (int i = start; i < ls.Count; i++)
            {
                int componet = i / 6;
                Vector3 cp = Center(componet , ls);
                if (IsChangeLine(cp, ap))
                {
                    return componet * 6;
                }
            }
        }
        return ls.Count;
    }

    private bool IsChangeLine(Vector3 cp, Vector3 ap)
    {
        Vector3 vec = cp - ap;
        // The threshold is half the font size on the axis across lines; fontSize 20 means centres
        // more than 10 apart start a new line.
        return _bVertical ? Mathf.Abs(vec.x) > _fontSize / 2 : Mathf.Abs(vec.y) > _fontSize / 2;
    }

    /// <summary>
    /// At rate 0 the vertex is shifted fully onto ap along the motion axis and set to alpha 32; at
    /// rate 1 it keeps its own position and colour.
    /// </summary>
    private UIVertex AlignToAP(UIVertex uiv, Vector3 cp, Vector3 ap, float rate)
    {
        Vector3 vAd = ap - cp;
        if (_bVertical)
        {
            vAd.x = 0;
        }
        else
        {
            vAd.y = 0;
        }
        Vector3 s = uiv.position + vAd;
        Color32 co = uiv.color;
        co.a = 32;
        uiv.position = Vector3.Lerp(s, uiv.position, rate);
        uiv.color = Color.Lerp( co, uiv.color, rate );
        return uiv;
    }
    #endregion
}
