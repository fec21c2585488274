/*
 * Tracks running coroutines per GameObject under string keys, so callers can restart or cancel
 * them by name. FunStart replaces a coroutine already held under the same key. FunStop cancels by
 * key fragment, and FunStopAll drops the whole GameObject entry. Invoke runs untracked delayed
 * callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CoroutineMgr : Singleton<CoroutineMgr>
{
    public Dictionary<GameObject, Dictionary<string, Coroutine>> _nodes = new Dictionary<GameObject, Dictionary<string, Coroutine>>();
    public void FunStart(GameObject go, string key, IEnumerator fun)
    {
        if (_nodes.ContainsKey(go))
        {
            if (_nodes[go].ContainsKey(key))
            {
                // Stops the old run first, so two copies never run together under one key.
                StopCoroutine(_nodes[go][key]);
                _nodes[go][key] = StartCoroutine(fun);
            }
            else
            {
                _nodes[go].Add(key, StartCoroutine(fun));
            }
        }
        else
        {
            _nodes.Add(go, new Dictionary<string, Coroutine>() { { key, StartCoroutine(fun) } });
        }
    }

    public void FunStop(GameObject go, string key)
    {
        List<string> list = new List<string>();
        if (_nodes.ContainsKey(go))
        {
            foreach (var item in _nodes[go])
            {
                // Matching is by substring: key "atk" stops both "atk1" and "atk2", and an empty
                // key matches every entry.
                if (item.Key.IndexOf(key) >= 0)
                {
                    StopCoroutine(item.Value);
                    list.Add(item.Key);
                }
            }
            // Keys are removed after the loop because changing a dictionary while enumerating it
            // throws.
            list.ForEach(x =>
            {
                _nodes[go].Remove(x);
            });
        }
    }

    public void FunStopAll(GameObject go)
    {
        if (_nodes.ContainsKey(go))
        {
            foreach (var item in _nodes[go])
            {
                StopCoroutine(item.Value);
            }
            _nodes[go].Clear();
            _nodes.Remove(go);
        }
    }

    public void Invoke(Action fun, float delay)
    {
        StartCoroutine(Delay(fun, delay));
    }

    IEnumerator Delay(Action fun, float delay)
    {
        yield return new WaitForSeconds(delay);
        fun();
    }
}
