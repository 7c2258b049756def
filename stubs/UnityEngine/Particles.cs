// Stand-in for UnityEngine's ParticleSystem (engine not available here): keeps its settings; plays for its duration (or until stopped when looping), draws nothing.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public struct MinMaxCurve
    {
        public ParticleSystemCurveMode mode;
        public float constant, constantMin, constantMax;
        public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; this.constant = constantMin = constantMax = constant; }
        public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
    }

    public struct MinMaxGradient
    {
        public Color color, colorMin, colorMax;
        public MinMaxGradient(Color color) { this.color = colorMin = colorMax = color; }
        public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
    }

    public sealed class ParticleSystem : Component, ITicked
    {
        // Module views write through to the system, as Unity's module structs do.
        public struct MainModule
        {
            readonly ParticleSystem m_ps;
            internal MainModule(ParticleSystem ps) { m_ps = ps; }
            public bool playOnAwake { get => m_ps.m_playOnAwake; set => m_ps.m_playOnAwake = value; }
            public MinMaxCurve startDelay { get => m_ps.m_startDelay; set => m_ps.m_startDelay = value; }
        }

        internal float m_duration = 5f, m_simulationSpeed = 1f;
        internal bool m_loop = true, m_playOnAwake = true, m_emission = true, m_unscaled;
        internal MinMaxCurve m_startDelay, m_startLifetime = 5f, m_startSpeed = 5f, m_startSize = 1f, m_startRotation, m_rate = 10f;
        bool m_playing, m_paused, m_woke;
        float m_time;

        public ParticleSystem() { Ticker.Add(this); }

        public MainModule main => new MainModule(this);
        [Obsolete] public float startDelay { get => m_startDelay.constant; set => m_startDelay = value; }
        public bool isPlaying => m_playing && !m_paused;

        ParticleSystem[] Family(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (var p in Family(withChildren)) { if (!p.m_playing) p.m_time = 0f; p.m_playing = true; p.m_paused = false; } }
        public void Stop() => Stop(true);
        /// <summary>
        /// The stopBehavior argument is ignored: each system stops at once with its time reset,
        /// whatever value is passed.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) { foreach (var p in Family(withChildren)) { p.m_playing = false; p.m_paused = false; p.m_time = 0f; } }

        void ITicked.Tick(float deltaTime, float unscaledDeltaTime)
        {
            // Play-on-awake takes effect on the first tick rather than when the object wakes, and
            // only this system starts, not its children.
            if (!m_woke) { m_woke = true; if (m_playOnAwake && !m_playing) Play(false); }
            if (!m_playing || m_paused) return;
            m_time += (m_unscaled ? unscaledDeltaTime : deltaTime) * m_simulationSpeed;
            // Only the constant field of each curve is read, so a curve set to another mode still
            // ends at its constant value.
            if (!m_loop && m_time >= m_startDelay.constant + m_duration + m_startLifetime.constant) { m_playing = false; m_time = 0f; }
        }
    }
}
