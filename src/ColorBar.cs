/*
 * Colors a Slider's fill image by value bands and blinks it just above a band's lower edge. Update
 * walks m_Items in order and uses the first band whose lowBound the value reaches, so bands must
 * be listed from the highest lowBound down. level counts the bands skipped, and equals the array
 * length when none match. The Blink coroutine toggles the image every 0.2 seconds until Update
 * stops it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ColorBar : MonoBehaviour
{
    [System.Serializable]
    public class Node
    {
        [Tooltip("下边界"), Range(0, 1)]
        public float lowBound;
        [Tooltip("闪烁范围"), Range(0, 0.05f)]
        public float blinkRange;
        [Tooltip("颜色")]
        public Color color = Color.white;
    }

    [Tooltip("变色进度条"), SerializeField]
    Node[] m_Items;
    Slider _slider;
    Image _image;
    bool _blinking;

    int _level;
    public int level
    {
        get
        {
            return _level;
        }
    }

    public float value
    {
        get
        {
            return _slider.value;
        }
        set
        {
            _slider.value = value;
        }
    }

    void Awake()
    {
        _slider = GetComponent<Slider>();
        _image = _slider.fillRect.gameObject.GetComponent<Image>();
        _level = 0;
    }

    /// <summary>
    /// Bands run in descending order, so the upper edge of band idx is the previous band's lowBound,
    /// or 1 for the first band.
    /// </summary>
    public float GetBound(int idx)
    {
        if (idx > 0)
            return m_Items[idx - 1].lowBound;
        return 1f;
    }

    void Update()
    {
        float fv = _slider.value;
        _level = 0;
        foreach (var rn in m_Items)
        {
            if (fv >= rn.lowBound)
            {
                _image.color = rn.color;
                // Example: with lowBound 0.3 and blinkRange 0.05, a value of 0.32 blinks and 0.36
                // shows a steady color.
                if (rn.blinkRange > 0 && fv < (rn.lowBound + rn.blinkRange))
                {
                    if (!_blinking)
                    {
                        // Blink sets _blinking before its first yield, so the flag is already true
                        // when StartCoroutine returns, and later frames do not start a second
                        // blinker.
                        StartCoroutine(Blink());
                    }
                }
                else
                {
                    if (_blinking)
                    {
                        // The image is re-enabled because blinking may have stopped during its
                        // hidden phase.
                        StopAllCoroutines();
                        _image.enabled = true;
                        _blinking = false;
                    }
                }
                break;
            }
            _level++;
        }

        // Below every band nothing matched: a band's blinking stops with it.
        if (_level == m_Items.Length && _blinking)
        {
            StopAllCoroutines();
            _image.enabled = true;
            _blinking = false;
        }
    }

    IEnumerator Blink()
    {
        _blinking = true;
        bool bShow = true;
        while (true)
        {
            _image.enabled = bShow;
            bShow = !bShow;
            yield return new WaitForSeconds(0.2f);
        }
    }
}
