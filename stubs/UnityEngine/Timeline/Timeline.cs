// Stand-in for UnityEngine.Timeline's track and clip types and attributes (engine not available here): tracks build their mixers; nothing is sequenced.
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    [Flags] public enum ClipCaps { None = 0, Looping = 1, Extrapolation = 2, ClipIn = 4, SpeedMultiplier = 8, Blending = 16, All = 31 }

    public interface ITimelineClipAsset { ClipCaps clipCaps { get; } }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b) { color = new Color(r, g, b); }
        public Color color { get; }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass) { inspectedType = clipClass; }
        public readonly Type inspectedType;
    }
    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute
    {
        public TrackBindingTypeAttribute(Type type) { this.type = type; }
        public readonly Type type;
    }

    public class TimelineClip
    {
        public double start { get; set; }
        public double duration { get; set; } = 1d;
        public double end => start + duration;
    }

    public abstract class TrackAsset : PlayableAsset
    {
        /// <summary>
        /// No member here adds clips, so duration is 0 and the mixer gets no inputs, unlike Unity's
        /// tracks.
        /// </summary>
        readonly List<TimelineClip> m_clips = new List<TimelineClip>();
        public override double duration { get { double d = 0d; foreach (var c in m_clips) d = Math.Max(d, c.end); return d; } }
        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) => Playable.Create(graph, inputCount);
        public virtual void GatherProperties(PlayableDirector director, IPropertyCollector driver) { }
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => CreateTrackMixer(graph, owner, m_clips.Count);
    }
}
