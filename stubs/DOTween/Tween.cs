// Stand-in for DOTween's Tween, Tweener and their settings/callbacks (the package is not available here): tweens run on the frame clock.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum LoopType { Restart = 0, Yoyo = 1, Incremental = 2 }
    public enum RotateMode { Fast = 0, FastBeyond360 = 1, WorldAxisAdd = 2, LocalAxisAdd = 3 }
    public enum PathType { Linear = 0, CatmullRom = 1, CubicBezier = 2 }
    public enum PathMode { Ignore = 0, Full3D = 1, TopDown2D = 2, Sidescroller2D = 3 }

    // Time runs from 0 (delay included) to FullDuration; Seek renders that moment and fires what it passes.
    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1f;

        internal float m_delay, m_duration;
        internal int m_loops = 1;
        internal LoopType m_loopType;
        internal Ease m_ease = Ease.OutQuad;
        internal AnimationCurve m_curve;
        internal bool m_autoKill = true, m_unscaled;
        internal bool m_active = true, m_playing = true, m_started, m_complete, m_playedOnce;
        internal Sequence m_parent;
        internal float m_time;
        internal int m_completedLoops;

        internal TweenCallback onStart, onPlay, onPause, onUpdate, onStepComplete, onComplete, onKill, onRewind;

        internal float FullDuration => m_loops < 0 ? float.PositiveInfinity : m_delay + m_duration * m_loops;
        internal float NestedDuration => m_delay + m_duration * Math.Max(1, m_loops);

        internal abstract void Startup();
        internal abstract void Render(int loop, float timeInLoop, bool callbacks);
        internal virtual void ResetInner() { }

        internal void Advance(float dt) => Seek(m_time + dt, true);

        internal void Seek(float time, bool callbacks)
        {
            if (!m_active) return;
            if (m_parent != null && m_loops < 0) time = Math.Min(time, NestedDuration);
            m_time = Math.Max(0f, time);
            if (m_time < m_delay) return;
            if (!m_started)
            {
                m_started = true;
                Startup();
                onStart?.Invoke();
                if (!m_active) return;
            }
            float t = m_time - m_delay;
            int loops = m_parent != null && m_loops < 0 ? 1 : m_loops;
            int loop; float inLoop; bool done = false;
            if (m_duration <= 0f) { loop = Math.Max(0, loops - 1); inLoop = 0f; done = loops >= 0; }
            else
            {
                loop = (int)(t / m_duration);
                inLoop = t - loop * m_duration;
                if (loops >= 0 && loop >= loops) { loop = loops - 1; inLoop = m_duration; done = true; }
            }
            int before = m_completedLoops;
            Render(loop, inLoop, callbacks);
            if (!m_active) return;
            m_completedLoops = done ? loops : loop;
            onUpdate?.Invoke();
            if (!m_active) return;
            for (int i = before; i < m_completedLoops && !m_complete; i++) onStepComplete?.Invoke();
            if (done && !m_complete)
            {
                m_complete = true;
                m_playing = false;
                onComplete?.Invoke();
                if (m_autoKill && m_parent == null && m_active) Kill();
            }
        }

        internal float Eased(float t)
        {
            if (m_curve != null) return m_curve.Evaluate(t);
            return EaseFunctions.Evaluate(m_ease, t);
        }

        // Loop position as 0..1 after the ease, with Yoyo loops running back.
        internal float LoopFraction(int loop, float timeInLoop)
        {
            float f = m_duration <= 0f ? 1f : Mathf.Clamp01(timeInLoop / m_duration);
            // Incremental loops are handled like Restart in this stub, so each loop runs from the
            // start value again. In DOTween, each Incremental loop continues from where the
            // previous loop ended.
            if (m_loopType == LoopType.Yoyo && loop % 2 == 1) f = 1f - f;
            return Eased(f);
        }

        internal void Rewind(bool includeDelay)
        {
            m_time = includeDelay ? 0f : m_delay;
            m_complete = false;
            m_completedLoops = 0;
            ResetInner();
            if (m_started) Render(0, 0f, false);
        }

        // ---- control --------------------------------------------------------------------------

        public void Kill(bool complete = false)
        {
            if (!m_active) return;
            if (complete) Complete();
            if (!m_active) return;
            m_active = false;
            m_playing = false;
            if (this is Sequence s) s.KillParts();
            onKill?.Invoke();
            DOTween.Remove(this);
        }
        public void Complete() => Complete(false);
        public void Complete(bool withCallbacks)
        {
            if (!m_active || m_loops < 0 || m_complete) return;
            Seek(FullDuration, withCallbacks);
        }
        internal void DoPlay()
        {
            if (!m_active || m_complete || m_playing) return;
            m_playing = true;
            onPlay?.Invoke();
        }
        public void PlayForward() => DoPlay();
        internal void DoPause()
        {
            if (!m_active || !m_playing) return;
            m_playing = false;
            onPause?.Invoke();
        }
        public void Restart(bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (!m_active) return;
            if (changeDelayTo >= 0f) m_delay = changeDelayTo;
            Rewind(includeDelay);
            m_playing = true;
        }

        public bool IsComplete() => m_complete;
    }

    // Play and Pause hand the tween back, for chaining.
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t?.DoPlay(); return t; }
        public static T Pause<T>(this T t) where T : Tween { t?.DoPause(); return t; }
    }

    public abstract class Tweener : Tween
    {
        internal Func<Action<int, float>> m_setup;
        Action<int, float> m_apply;
        internal float m_lookAhead = -1f;

        internal override void Startup() => m_apply = m_setup();
        internal override void Render(int loop, float timeInLoop, bool callbacks) => m_apply?.Invoke(loop, LoopFraction(loop, timeInLoop));
    }

    // The tweener that DOTween.To and the shortcuts hand back.
    public sealed class TweenerCore<T> : Tweener
    {
        internal TweenerCore(float duration, Func<Action<int, float>> setup) { m_duration = duration; m_setup = setup; }
    }
}
