/*
 * Message-bus event for an achievement progress report; ProgressDelta holds the change sent in
 * that report, not the resulting total.
 */
namespace Zaltanix.Frameworks.Achievements.Events
{
    public class AchievementProgressUpdatedEvent : AchievementEvent
    {
        public int ProgressDelta { get; private set; }

        public AchievementProgressUpdatedEvent(string id, string nativeId, int progressDelta) : base(id, nativeId)
        {
            ProgressDelta = progressDelta;
        }
    }
}
