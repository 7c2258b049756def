/*
 * Analytics event for one progression step, with a status and a score. The shorter constructors
 * chain to the full one, passing null for an omitted level or phase.
 */
using Zaltanix.Core.Analytics;

namespace Zaltanix.Core.Game.Analytics.Events
{
    /// <summary>
    /// A step of progression: a world, optionally a level in it and a phase in that level.
    /// </summary>
    public class ProgressEvent : IEvent
    {
        /// <summary>
        /// Undefined is member zero, so a default EStatus reads as Undefined rather than Start.
        /// </summary>
        public enum EStatus
        {
            Undefined,
            Start,
            Complete,
            Fail
        }

        public readonly EStatus status;
        public readonly string world;
        public readonly string level;
        public readonly string phase;
        public readonly int score;

        public ProgressEvent(EStatus status, string world, int score) : this(status, world, null, null, score)
        {
        }

        public ProgressEvent(EStatus status, string world, string level, int score) : this(status, world, level, null, score)
        {
        }

        public ProgressEvent(EStatus status, string world, string level, string phase, int score)
        {
            this.status = status;
            this.world = world;
            this.level = level;
            this.phase = phase;
            this.score = score;
        }

        /// <summary>
        /// HasLevel and HasPhase test only for null, so an empty-string level or phase still counts
        /// as present.
        /// </summary>
        public bool HasLevel
        {
            get { return level != null; }
        }

        public bool HasPhase
        {
            get { return phase != null; }
        }
    }
}
