/*
 * Base for UI Text reveal effects. Show stores the full string, empties the Text, and starts
 * Refrash, which waits for the delay and then moves _timeRate from 0 to 1 over the duration. Each
 * mesh rebuild passes the glyph vertex stream, with six vertices per quad, through ModifyMesh to
 * the subclass's TextEffect, which reads _timeRate to decide how much to draw. Finish jumps
 * straight to the end state. Show also caches the font size and whether VerticalText is present
 * for subclasses.
 */
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

[DisallowMultipleComponent]
public abstract class TextEffectBase : BaseMeshEffect
{
    private bool _realTime;
    private bool _clsNullChar = true; 

    protected Text _text;
    protected bool _bVertical; 
    protected float _timeRate= 2;
    protected float _fontSize = 10;
    protected string _content = String.Empty;

    public bool realTime
    {
        get { return _realTime; }
        set { _realTime = value; }
    }
    public bool clsNullChar
    {
        get { return _clsNullChar; }
        set { _clsNullChar = value; }
    }

    /// <summary>
    /// Playing lasts from Show until Refrash or Finish sets the rate to 1, and this includes the
    /// delay.
    /// </summary>
    public bool isPlaying
    {
        get { return _timeRate < 1f;}
    }

    public void Finish()
    {
        // This only acts mid-animation. Stopping coroutines first keeps Refrash from overwriting
        // the full text on its next frame.
        if (_timeRate < 1f)
        {
            StopAllCoroutines();
            _timeRate = 1;
            _text.text = _content;
        }
    }

    public void Show(string content, float delay, float duration)
    {
        _timeRate = 0;
        _content = content;
        _text = GetComponent<Text>();
        // The Text is emptied so that nothing is drawn during the delay.
        _text.text = String.Empty;
        _bVertical = GetComponent<VerticalText>() != null;
        _fontSize = _text.fontSize;
        // Restarting here means a second Show replaces the running reveal instead of running two
        // at once.
        StopAllCoroutines();
        StartCoroutine(Refrash(delay, duration));
    }

    IEnumerator Refrash(float dly, float duration)
    {
        if (_realTime)
            yield return new WaitForSecondsRealtime(dly);
        else
            yield return new WaitForSeconds(dly);
        bool bAdd = false;
        float tCount = 0;
        // tReg marks the last real-time sample, so real time can be accumulated without depending
        // on timeScale.
        float tReg = Time.realtimeSinceStartup;
        while (tCount < duration)
        {
            // One of two trailing characters is appended, alternating each frame. The Text
            // therefore gets a different string every frame and rebuilds its mesh, which reruns
            // ModifyMesh with the new rate.
            _text.text = bAdd ? _content + "\u0019" : _content + "\u0018";
            // The rate is set before the yield. With duration 2 and 0.5 seconds elapsed it is
            // 0.25, and inside the loop it stays below 1.
            _timeRate = tCount / duration;
            yield return null;
            if (_realTime)
            {
                tCount += Time.realtimeSinceStartup - tReg;
                tReg = Time.realtimeSinceStartup;
            }
            else
            {
                tCount += Time.deltaTime;
            }
            bAdd = !bAdd;
        }
        _text.text = _content;
        _timeRate = 1;
    }

    protected Vector3 Center(int index, List<UIVertex> ls)
    {
        // The glyph index is clamped to the valid quads: with 18 vertices, index -1 maps to quad 0
        // and index 5 maps to quad 2. The midpoint of quad vertices 0 and 2 serves as the glyph
        // centre.
        index = Mathf.Clamp(index * 6, 0, ls.Count - 6);
        return Vector3.Lerp(ls[index].position, ls[index + 2].position, 0.5f);
    }

    #region TextEffect
    private void CleanNullCharacter(List<UIVertex> ls)
    {
        List<UIVertex> cls = new List<UIVertex>();
        for (int i = 0; i < ls.Count; i += 6)
        {
            Vector3 vlen = ls[i].position - ls[i + 2].position;
            // The product is zero when the quad has no width or no height, so quads that draw
            // nothing are dropped.
            if (vlen.x * vlen.y == 0)
            {
                for (int j = 0; j < 6; j++)
                {
                    cls.Add(ls[i + j]);
                }
            }
        }
        // Quads are collected first and then removed by value, so the loop above does not skip
        // entries.
        cls.ForEach(x => ls.Remove(x));
    }

    public override void ModifyMesh(VertexHelper vh)
    {
        // Outside play mode the Text is drawn unchanged.
        if (!Application.isPlaying) return;
        if (!IsActive() || vh.currentVertCount == 0) return;
        // At rate 1 the effect still runs; the subclasses then keep every quad and fade none of
        // them.
        if (_timeRate > 1) return;
        List<UIVertex> uivLs = new List<UIVertex>();
        vh.GetUIVertexStream(uivLs);
        // Cleaning happens before TextEffect so that the subclasses' counts of six vertices per
        // glyph cover only drawn glyphs.
        if (_clsNullChar) CleanNullCharacter(uivLs);//清除空白顶点
        TextEffect(uivLs);//更换顶点信息
        vh.Clear();
        vh.AddUIVertexTriangleStream(uivLs);
    }

    public abstract void TextEffect(List<UIVertex> ls);
    #endregion
}
