/*
 * Typewriter reveal: keeps glyphs up to the one at the current rate, drops the rest, and fades
 * that glyph from alpha 32 to its own colour.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Text))]
[AddComponentMenu("UI/Effects/TextTypeWritter")]
public class TextTypeWritter : TextEffectBase
{

    #region method
    public override void TextEffect(List<UIVertex> uivLs)
    {
        float count = _timeRate * uivLs.Count;
        int index = Mathf.FloorToInt(count);
        int linePos = 6 * (index / 6);
        int endPos = Mathf.Clamp(linePos + 6, 0, uivLs.Count);
        uivLs.RemoveRange(endPos, uivLs.Count - endPos);
        // Example: 24 vertices at rate 0.3 give count 7.2 and linePos 6, so af is 0.2 and glyph 1
        // is 20% faded in.
        float af = ((float)(count - linePos)) / 6.0f;

        for (int i = linePos; i < linePos + 6 && i < uivLs.Count; i++)
        {
            UIVertex uiv = uivLs[i];
            Color32 co = uiv.color;
            co.a = 32;
            uiv.color = Color.Lerp(co, uiv.color, af);
            uivLs[i] = uiv;
        }
        return;
    }
    #endregion
}
