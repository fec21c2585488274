// Stand-in for UnityEngine's Animator (a state clock per the data's state list, no blending) and the
// legacy Animation. Prefab data: "states": [{"name": "idle", "length": 1, "loop": true},
// {"name": "hit", "length": 0.5, "next": "idle"}]; the first state is the default one, an unknown state
// lasts 1 s and does not loop, "next" is taken when a non-looping state reaches its end. A cross-fade
// keeps the current state until its duration is over, as Unity's current state info does, then plays
// the new one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        string _name;
        internal AnimatorStateInfo(string name, float time, float length, bool loop)
        { _name = name; normalizedTime = time; this.length = length; this.loop = loop; }

        public float normalizedTime { get; }
        public float length { get; }
        public bool loop { get; }
        public bool IsName(string name) => _name != null && (name == _name || name.EndsWith("." + _name));
    }

    public class Animator : Behaviour
    {
        [Serializable]
        public class State
        {
            public string name;
            public float length = 1f;
            public bool loop;
            public string next;
        }

        public List<State> states = new List<State>();
        public float speed = 1f;

        string _state, _fadeTo;
        float _time;
        double _fadeEnd;
        Dictionary<string, float> _params = new Dictionary<string, float>();

        State Find(string name) => states.Find(s => s.name == name);
        string Current => _state ?? (_state = states.Count > 0 ? states[0].name : "");

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (!float.IsNegativeInfinity(normalizedTime)) _time = normalizedTime;
            else if (stateName != Current) _time = 0;
            _state = stateName;
            _fadeTo = null;
        }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1)
        {
            if (fixedTransitionDuration <= 0) { Play(stateName, layer); return; }
            _fadeTo = stateName;
            _fadeEnd = Time.s_Time + fixedTransitionDuration;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            State s = Find(Current);
            return new AnimatorStateInfo(Current, _time, s != null ? s.length : 1f, s != null && s.loop);
        }

        void Update()
        {
            if (_fadeTo != null && Time.s_Time >= _fadeEnd - 1e-6) Play(_fadeTo);
            State s = Find(Current);
            _time += Time.deltaTime * speed / (s != null && s.length > 0 ? s.length : 1f);
            if (s != null && !s.loop && _time >= 1 && !string.IsNullOrEmpty(s.next)) { _state = s.next; _time = 0; }
        }

        public void SetFloat(string name, float value) => _params[name] = value;
        public float GetFloat(string name) => _params.TryGetValue(name, out float v) ? v : 0f;
    }

    public class Animation : Behaviour
    {
        public bool Play(string animation) => true;
    }
}
