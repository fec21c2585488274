/*
 * Wraps a Slider to show cur/max as a fill ratio, with an optional label made of a prefix followed
 * by cur/max.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class ProgressBar : UIBehaviour {

    Slider _slider;
    Text _content;
    string _preContent = "<color=cyan>经验</color>：";

    public string preContent{
        set {
            _preContent = value;
        }
    }

    public void SetData(int cur, int max){
        // The clamp keeps the divisor at least 1. For example, cur 30 and max 120 give 0.25, while
        // max 0 divides by 1 instead of zero.
        _slider.value = cur / Mathf.Clamp((float)max, 1f, max);
        if (_content)
            _content.text = _preContent + cur + "/" + max;
    }

    public void Init(Slider go){
        _slider = go;
        Transform tran = go.transform.Find("Text");
        if (tran)
            _content = tran.GetComponent<Text>();
    }

    public static ProgressBar Get(Slider go){
        ProgressBar a = go.GetComponent<ProgressBar>();
        if (!a)
        {
            a = go.gameObject.AddComponent<ProgressBar>();
            a.Init(go);
        }

        return a;
    }
}
