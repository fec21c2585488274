/*
 * Shows a dialogue box with a speaker name and text revealed by a TextEffectBase, then waits for
 * the player to dismiss it. Show picks the "Head" layout when a portrait sprite is given and
 * "NoHead" otherwise, and caches that layout's children. A coroutine then waits for a left click
 * or the K key: a press while text is still revealing completes it, and the next press ends the
 * wait and invokes the callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIF_Talk : MonoBehaviour
{
    Transform _head;
    Transform _nohead;

    void Awake()
    {
        var t = transform;
        _head = t.Find("Head");
        _nohead = t.Find("NoHead");
    }

    TextEffectBase _te;
    Transform _keyIcon;
    Transform _headImg;
    Transform _name;
    public void Show(string actname, string content, Sprite imagehead, bool bImgReverse, Action onClick, float rollOut, bool showKeyIcon)
    {
        gameObject.SetActive(true);
        _head.gameObject.SetActive(imagehead != null);
        _nohead.gameObject.SetActive(imagehead == null);
        Transform tt = imagehead != null ? _head : _nohead;
        // These lookups are redone on every Show because the chosen layout can change between
        // calls.
        _te = tt.Find("Info").GetComponent<TextEffectBase>();
        _keyIcon = tt.Find("Info/KeyIcon");
        _headImg = tt.Find("Head");
        _name = tt.Find("Name");
        if (_keyIcon)
        {
            _keyIcon.gameObject.SetActive(false);
        }
        // Moves the box to the end of its siblings so Unity UI draws it above them.
        transform.SetAsLastSibling();
        _name.GetComponent<Text>().text = actname;
        if (_headImg)
        {
            _headImg.GetComponent<Image>().sprite = imagehead;
            _headImg.localRotation = Quaternion.AngleAxis(bImgReverse ? 180 : 0, Vector3.up);
        }

        // A negative rollOut is derived from the text length, e.g. 40 characters after
        // BaseFun.ClsRichColor gives 4.
        if (rollOut < 0)
        {
            var str = BaseFun.ClsRichColor(content);
            rollOut = str.Length / 10.0f;
        }
        _te.Show(content, 0, rollOut);

        // Cancels a previous dialogue's wait, so its callback never fires.
        StopAllCoroutines();
        StartCoroutine(WaitFinish(onClick, showKeyIcon));
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void LateUpdate()
    {
        var rt = _te.transform as RectTransform;
        // Runs after Update each frame, so any size set elsewhere is replaced by 200x32.
        rt.sizeDelta = new Vector2(200, 32);
    }

    IEnumerator WaitFinish(Action onClick, bool bShowKeyIcon)
    {
        Coroutine _c = null;
        while (true)
        {
            // Yielding first means the press made in the frame Show was called is not counted.
            yield return null;
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.K))
            {
                if (_te.isPlaying)
                {
                    _te.Finish();
                }
                else
                {
                    break;
                }
            }

            // The _c check starts the icon timer only once per dialogue.
            if (bShowKeyIcon && !_te.isPlaying && _c == null)
            {
                _c = StartCoroutine(WaitKeyIcon());
            }
        }
        if (_c != null)
        {
            StopCoroutine(_c);
        }
        if (onClick != null)
        {
            onClick();
        }
    }

    IEnumerator WaitKeyIcon()
    {
        yield return new WaitForSeconds(0.618f);
        if (_keyIcon)
        {
            _keyIcon.gameObject.SetActive(true);
        }
    }
}
