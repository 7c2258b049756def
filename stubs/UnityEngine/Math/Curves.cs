// Stand-in for UnityEngine's AnimationCurve, Keyframe and LayerMask (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    // Evaluates linearly between keys, clamped at the ends.
    [Serializable]
    public class AnimationCurve
    {
        readonly List<Keyframe> _keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { if (keys != null) foreach (var k in keys) AddKey(k); }

        public Keyframe[] keys { get => _keys.ToArray(); set { _keys.Clear(); if (value != null) foreach (var k in value) AddKey(k); } }
        public int length => _keys.Count;
        public Keyframe this[int i] => _keys[i];

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < _keys.Count && _keys[i].time < key.time) i++;
            if (i < _keys.Count && _keys[i].time == key.time) return -1;
            _keys.Insert(i, key);
            return i;
        }

        public float Evaluate(float time)
        {
            if (_keys.Count == 0) return 0f;
            if (time <= _keys[0].time) return _keys[0].value;
            for (int i = 1; i < _keys.Count; i++)
            {
                Keyframe a = _keys[i - 1], b = _keys[i];
                if (time <= b.time) return Mathf.LerpUnclamped(a.value, b.value, (time - a.time) / (b.time - a.time));
            }
            return _keys[_keys.Count - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) => Linear(timeStart, value, timeEnd, value);
    }

    [Serializable]
    public struct LayerMask
    {
        int _mask;
        public int value { get => _mask; set => _mask = value; }
        public static implicit operator int(LayerMask m) => m._mask;
        public static implicit operator LayerMask(int v) => new LayerMask { _mask = v };

        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
    }
}
