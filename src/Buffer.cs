/*
 * Runs timed buffs on one Actor and holds its non-stacking special states, immunities and
 * temporary render looks. Init has to come first: it binds the owner, caches its child renderers
 * and loads immunities from the actor's data. AddState skips immune buffs, then refreshes, takes
 * over or creates a BuffRTData keyed by buff ID. Each BuffRTData calls OnEntry, runs a
 * CoroutineMgr coroutine that calls OnPerFrame every frame, and at the end asks the owner's
 * m_Buffer to ClearState it, which calls OnLeave. Color and material swaps save the originals on
 * first use so the Restore methods can put them back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 状态
/// </summary>
public class Buffer
{
    Actor _owner;
    Renderer[] _rs;
    Color[] _defaultColors;
    Material[] _defaultMats;

    /// <summary>
    /// One running instance of a buff, with its own timer and coroutine.
    /// </summary>
    public class BuffRTData
    {
        IBuffData _data;
        float _duration;
        float _count;
        /// <summary>
        /// Scratch value passed by ref to OnPerFrame, so the buff can keep state from one frame to
        /// the next; reset to 0 on every refresh.
        /// </summary>
        float _refcount;
        Coroutine _c;
        Actor _actor ;

        public BuffRTData(IBuffData data, float duration, Actor a)
        {
            Refrash(data, duration, a);
        }

        public int ID { get { return _data.ID; } }
        public SpeState State { get { return _data.m_State; } }
        public IBuffData data { get { return _data; } }

        public void Refrash(IBuffData data, float duration, Actor a)
        {
            // Stops any previous run and calls OnLeave for the old data first, so a refresh plays
            // leave, then entry, and restarts the timer at 0.
            Destroy();
            _data = data;
            _duration = duration;
            _count = 0;
            _refcount = 0;
            _actor = a;

            data.OnEntry(a);
            _c = Singleton<CoroutineMgr>.Get.StartCoroutine(_Delay());
        }
        IEnumerator _Delay()
        {
            // Ends when the duration has passed or the actor is destroyed. At 60 fps a 3-second
            // buff ticks about 180 times.
            while (_count < _duration && _actor)
            {
                _count += Time.deltaTime;
                _data.OnPerFrame(_actor, _count, ref _refcount);
                yield return null;
            }
            if (_actor)
            {
                // One last tick, so the buff sees a count at or past the duration before it is
                // cleared.
                _data.OnPerFrame(_actor, _count, ref _refcount);
                // ClearState takes this entry out of the map and calls Destroy, which stops this
                // coroutine and runs OnLeave.
                _actor.m_Buffer.ClearState(_data.ID);
            }
        }
        public void Destroy()
        {
            if (null != _actor && null != _c)
                Singleton<CoroutineMgr>.Get.StopCoroutine(_c);
            // OnLeave runs only while data and actor still exist. Setting both to null afterwards
            // means a second Destroy neither stops anything nor calls OnLeave again.
            if (_data && _actor)
                _data.OnLeave(_actor);
            _actor = null;
            _data = null;
        }

    }

    /// <summary>
    /// 正在运行的状态机
    /// </summary>
    Dictionary<int, BuffRTData> buffState = new Dictionary<int, BuffRTData>();



    public void Init(Actor p)
    {
        _owner = p;
        // Renderers are cached once here; renderers added to the actor later are not touched by
        // the color or material methods.
        _rs = p.GetComponentsInChildren<Renderer>();
        _immuneState.Clear();
        if (p.data && p.data.m_ImmuneState != null)
            foreach(SpeState s in p.data.m_ImmuneState)
                _immuneState.Add(s);
        _immuneBuff.Clear();
        if (p.data && p.data.m_ImmuneBuff != null)
            foreach (IBuffData d in p.data.m_ImmuneBuff) 
                _immuneBuff.Add(d);

    }

    public void ChangeColor(Color c)
    {
        // The originals are saved only on the first change, so repeated ChangeColor calls still
        // restore to the true defaults. RestoreColor depends on this cache.
        if(_defaultColors == null)
        {
            _defaultColors = new Color[_rs.Length];
            for(int i = 0; i < _rs.Length; ++i)
                _defaultColors[i] = _rs[i].material.color;
        }
        foreach (Renderer r in _rs)
            r.material.color = c;
    }
    public void RestoreColor()
    {
        for (int i = 0; i < _rs.Length; ++i)
            _rs[i].material.color = _defaultColors[i];
        
    }

    public void ReplaceMat(Material mat)
    {
        if (_defaultMats == null)
        {
            _defaultMats = new Material[_rs.Length];
            for (int i = 0; i < _rs.Length; ++i)
                _defaultMats[i] = _rs[i].material;
        }

        foreach (Renderer r in _rs)
        {
            // Each renderer gets its own copy of mat that keeps its own main texture, so one
            // replacement material works across differently textured parts.
            Material m = new Material(mat);
            m.mainTexture = r.material.mainTexture;
            r.material = m;
        }
    }
    public void RestoreMat()
    {
        for (int i = 0; i < _rs.Length; ++i)
        {
            // The copy made by ReplaceMat is destroyed, or each petrify would leave one behind.
            Object.Destroy(_rs[i].material);
            _rs[i].material = _defaultMats[i];
        }

    }

    /// <summary>
    /// 不可叠加状态, 如冰冻, 眩晕 
    /// </summary>
    public void AddSState(SpeState ss) { _speState.Add(ss); }
    /// <summary>
    /// _speState is a List, so adding the same state twice stores it twice and one Remove takes out
    /// a single occurrence.
    /// </summary>
    public void RemoveSState(SpeState ss) { _speState.Remove(ss); }
    public bool ContainSState(SpeState ss) { return _speState.Contains(ss); }
    /// <summary>
    /// True if any one of the four locking states is present.
    /// </summary>
    public bool ContainLockState()
    {
        return ContainSState(SpeState.冰冻) 
            || ContainSState(SpeState.定身)
            || ContainSState(SpeState.石化)
            || ContainSState(SpeState.眩晕);
    }
    List<SpeState> _speState = new List<SpeState>();

    /// <summary>
    /// Immunity is checked first. The same buff ID refreshes; another buff of a running state takes
    /// over that entry, re-keyed by its ID; otherwise a new entry is keyed by ID.
    /// </summary>
    public void AddState(IBuffData ibuf, float duration)
    {
        #region

        if (_immuneBuff.Contains(ibuf) || _immuneState.Contains(ibuf.m_State))
            return;

        if (buffState.ContainsKey(ibuf.ID))
        {
            buffState[ibuf.ID].Refrash(ibuf, duration, _owner);
        }
        else if (_speState.Contains(ibuf.m_State))
        {
            // Runs over a snapshot because the loop removes and re-adds entries. After Refrash,
            // d.ID is the new buff's ID, so the entry is stored again under that key. This branch
            // applies only when the state was put in _speState through AddSState.
            foreach (BuffRTData d in buffState.Values.ToList())
                if (d.State == ibuf.m_State)
                {
                    buffState.Remove(d.ID);
                    d.Refrash(ibuf, duration, _owner);
                    buffState.Add(d.ID, d);
                }
        }
        else
        {
            BuffRTData d = new BuffRTData(ibuf, duration, _owner);
            buffState.Add(d.ID, d);
        }
        #endregion
    }
    public void LoadState(int id, float duration)
    {
        AddState(ResMgr.QueryBuffer(id), duration);
    }
    /// <summary>
    /// The entry is removed before Destroy, so the map no longer holds it when OnLeave runs.
    /// </summary>
    public void ClearState(int id)
    {
        if (buffState.ContainsKey(id))
        {
            BuffRTData d = buffState[id];
            buffState.Remove(id);
            d.Destroy();
        }
    }
    public List<BuffRTData> GetRTData()
    {
        return new List<BuffRTData>(buffState.Values);
    }
    public void ResumeState(SpeState state)
    {
        // Only the first buff with that state is cleared. The break is also required, because
        // ClearState changes the dictionary and going on with the enumeration would throw.
        foreach(BuffRTData d in buffState.Values)
            if(d.State == state)
            {
                ClearState(d.ID);
                break;
            }
    }
    public void Clear()
    {
        // Fetches the first key again each pass instead of using foreach, because ClearState
        // changes the dictionary.
        while (buffState.Count > 0)
            ClearState(buffState.First().Key);
    }

    /// <summary>
    /// 免疫某状态
    /// </summary>
    public void AddImmuneState(SpeState ss)
    {
        _immuneState.Add(ss);
    }
    /// <summary>
    /// 免疫某BUFF
    /// </summary>
    public void AddImmunBuffer(IBuffData ibd)
    {
        _immuneBuff.Add(ibd);
    }
    public void RemoveImmuneState(SpeState ss)
    {
        _immuneState.Remove(ss);
    }
    public void RemoveImmuneBuffer(IBuffData ibd)
    {
        _immuneBuff.Remove(ibd);
    }
    /// <summary>
    /// Immunity lists allow duplicates; each Remove call takes out only one occurrence.
    /// </summary>
    List<SpeState> _immuneState = new List<SpeState>();
    List<IBuffData> _immuneBuff = new List<IBuffData>();
}
