// Stand-in for UnityEngine's AnimationCurve, Keyframe and LayerMask (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    // Evaluates linearly between keys, clamped at the ends.
    [Serializable]
    public class AnimationCurve
    {
        /// <summary>
        /// Nothing here adds keys, so Evaluate always gives 0; Unity curves get keys through their
        /// constructor, keys property or AddKey.
        /// </summary>
        readonly List<Keyframe> _keys = new List<Keyframe>();

        public Keyframe this[int i] => _keys[i];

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
    }

    [Serializable]
    public struct LayerMask
    {
        int _mask;
        public static implicit operator int(LayerMask m) => m._mask;
        public static implicit operator LayerMask(int v) => new LayerMask { _mask = v };

        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
    }
}
