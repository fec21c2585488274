/*
 * Shows on-screen key prompts, waits for the player to press them, then runs the callback and
 * destroys its own object. Awake finds and hides one child for each keyNames entry. Key, keyValues
 * and keyNames are parallel by index, so (int)Key picks both the prompt and the KeyCode. A request
 * holding only KLong takes a separate path that waits for a hold of K rather than a sequence of
 * taps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIF_Guide : MonoBehaviour
{
    public enum Key
    {
        W, S, A, D, K, KLong, U, J, L, I, O, M, N, H
    }

    Transform _tr;

    /// <summary>
    /// KLong maps to KeyCode.K just like K; only the prompt and the hold logic tell them apart.
    /// </summary>
    readonly KeyCode[] keyValues = new KeyCode[]
    {
        KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.K, KeyCode.K, KeyCode.U,
        KeyCode.J, KeyCode.L, KeyCode.I, KeyCode.O, KeyCode.M, KeyCode.N, KeyCode.H
    };

    readonly string[] keyNames = new string[]
    {
        "KeyW", "KeyS", "KeyA", "KeyD", "KeyK", "KeyKLong", "KeyU", "KeyJ", "KeyL", "KeyI", "KeyO", "KeyM", "KeyN", "KeyH"
    };

    List<Transform> _guideTrs = new List<Transform>();
    List<KeyCode> _guideKeys = new List<KeyCode>();
    List<Transform> _keyTrs = new List<Transform>();

    void Awake()
    {
        _tr = transform;
        foreach (string item in keyNames)
        {
            Transform key = _tr.Find(item);
            key.gameObject.SetActive(false);
            _keyTrs.Add(key);
        }
    }

    public void GuideKeys(bool bInterrSkill, List<Key> keys, Action onFinish)
    {
        if (keys.Count == 1 && keys[0] == Key.KLong)
        {
            StopAllCoroutines();
            StartCoroutine(JiQiGuide(onFinish));
        }
        else
        {
            foreach (Key item in keys)
            {
                _guideTrs.Add(_keyTrs[(int)item]);
                _guideKeys.Add(keyValues[(int)item]);
            }

            StopAllCoroutines();
            StartCoroutine(WaitPress(bInterrSkill, _guideKeys, _guideTrs, onFinish));
        }
    }

    IEnumerator WaitPress(bool bInterrSkill, List<KeyCode> guieKeys, List<Transform> guideTrs, Action onFinish)
    {
        int counter = 0;
        while (counter < guieKeys.Count)
        {
            guideTrs[counter].gameObject.SetActive(true);

            if (bInterrSkill)
                ResMgr.UI_Skill.Interr(guieKeys[counter]);

            // GetKeyDown is true only on the frame the key goes down, so a key still held from the
            // previous step does not complete this one.
            yield return new WaitUntil(()=> { return Input.GetKeyDown(guieKeys[counter]); });

            if (bInterrSkill)
                ResMgr.UI_Skill.Interr(KeyCode.None);

            guideTrs[counter].gameObject.SetActive(false);

            counter++;
        }

        if (onFinish != null)
            onFinish();

        Destroy(gameObject);
    }

    IEnumerator JiQiGuide(Action onFinish)
    {
        // Index 5 is KLong: the KeyKLong prompt and KeyCode.K.
        int k = 5;
        _keyTrs[k].gameObject.SetActive(true);

        yield return new WaitUntil(()=> { return Input.GetKeyDown(keyValues[k]); });
        yield return new WaitUntil(() => { return ResMgr.curCtrlPlayer.jqBuffEffectObject != null; });
        // Release is checked only after jqBuffEffectObject exists, so letting go of K before then
        // does not count and a later release is needed.
        yield return new WaitUntil(() => { return Input.GetKeyUp(keyValues[k]); });

        _keyTrs[k].gameObject.SetActive(false);

        if (onFinish != null)
            onFinish();

        Destroy(gameObject);
    }
}
