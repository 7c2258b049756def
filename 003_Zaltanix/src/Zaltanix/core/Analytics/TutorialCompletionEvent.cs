/*
 * Analytics record of a finished tutorial, identified by id; success is always true.
 */
namespace Zaltanix.Core.Analytics {
    public class TutorialCompletionEvent : IEvent {
        public readonly string tutorialId;
        public readonly bool success = true;

        public TutorialCompletionEvent(string newTutorialId) {
            tutorialId = newTutorialId;
        }
    }
}
