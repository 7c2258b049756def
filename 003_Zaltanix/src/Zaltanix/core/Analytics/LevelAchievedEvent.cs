/*
 * Immutable analytics record of a reached level; score defaults to 0 when it is not given.
 */
namespace Zaltanix.Core.Analytics {
    public class LevelAchievedEvent : IEvent {
        public readonly int level;
        public readonly int score;

        public LevelAchievedEvent(int newLevel, int newScore = 0) {
            level = newLevel;
            score = newScore;
        }
    }
}
