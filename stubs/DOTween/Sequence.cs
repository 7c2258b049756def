// Stand-in for DOTween's Sequence (the package is not available here): parts run in order on the sequence's own time line.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        sealed class Part { public float at; public Tween tween; public TweenCallback callback; }

        readonly List<Part> m_parts = new List<Part>();
        float m_lastInsert;
        float m_last = -1f;   // sequence time already rendered in the current loop (-1: nothing yet)
        int m_lastLoop;

        internal Sequence() { m_ease = Ease.Linear; }

        internal override void Startup() { }

        internal override void ResetInner()
        {
            m_last = -1f;
            m_lastLoop = 0;
            foreach (var p in m_parts) if (p.tween != null && p.tween.m_started) p.tween.Rewind(true);
        }

        /// <summary>
        /// Yoyo loops and any ease set on the sequence are ignored in this stub: each loop replays
        /// its parts forward on raw sequence time. DOTween plays the odd loops of a Yoyo sequence
        /// backward and applies a sequence's ease to its whole time line.
        /// </summary>
        internal override void Render(int loop, float timeInLoop, bool callbacks)
        {
            while (m_lastLoop < loop)
            {
                RenderTo(m_duration, callbacks);
                if (!m_active) return;
                m_lastLoop++;
                m_last = -1f;
                foreach (var p in m_parts) if (p.tween != null && p.tween.m_started) p.tween.Rewind(true);
            }
            RenderTo(timeInLoop, callbacks);
        }

        void RenderTo(float u, bool callbacks)
        {
            float prev = m_last;
            if (u < prev) { ResetInner(); prev = -1f; }
            m_last = u;
            foreach (var p in m_parts.ToArray())
            {
                if (!m_active) return;
                if (p.callback != null)
                {
                    if (p.at > prev && p.at <= u && callbacks) p.callback();
                    continue;
                }
                float end = p.at + p.tween.NestedDuration;
                if (u >= p.at && (prev < end || !p.tween.m_complete)) p.tween.Seek(Math.Min(u - p.at, end - p.at), callbacks);
            }
        }

        Sequence Add(float at, Tween t)
        {
            if (t == null || t == this) return this;
            if (t.m_parent != null) return this;
            t.m_parent = this;
            t.m_autoKill = false;
            DOTween.Remove(t);
            t.m_active = true;
            m_parts.Add(new Part { at = at, tween = t });
            m_duration = Math.Max(m_duration, at + t.NestedDuration);
            return this;
        }

        public Sequence Append(Tween t) { m_lastInsert = m_duration; return Add(m_duration, t); }
        public Sequence Join(Tween t) => Add(m_lastInsert, t);
        public Sequence Insert(float atPosition, Tween t) { m_lastInsert = atPosition; return Add(atPosition, t); }
        public Sequence AppendInterval(float interval) { m_lastInsert = m_duration; m_duration += Math.Max(0f, interval); return this; }
        public Sequence PrependInterval(float interval) { Shift(Math.Max(0f, interval)); return this; }
        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(m_duration, callback);
        public Sequence PrependCallback(TweenCallback callback) => InsertCallback(0f, callback);
        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            if (callback == null) return this;
            m_parts.Add(new Part { at = atPosition, callback = callback });
            m_duration = Math.Max(m_duration, atPosition);
            return this;
        }

        void Shift(float by)
        {
            foreach (var p in m_parts) p.at += by;
            m_duration += by;
            m_lastInsert += by;
        }

        internal void KillParts()
        {
            foreach (var p in m_parts) if (p.tween != null && p.tween.m_active) { p.tween.m_active = false; p.tween.onKill?.Invoke(); }
        }
    }
}
