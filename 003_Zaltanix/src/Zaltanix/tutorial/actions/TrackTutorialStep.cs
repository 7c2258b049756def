/*
 * PlayMaker action that reports each tutorial step to analytics only once. It compares the step
 * set on the action with the tracking progress stored for the tutorial, sends one design event for
 * each step not yet reported, and then stores the new tracking level.
 */
using UnityEngine;

using Zaltanix.Core.Analytics;

namespace zaltanix.tutorial.actions
{
    [HutongGames.PlayMaker.ActionCategory("Tutorial")]
    [HutongGames.PlayMaker.Tooltip("Sends the tutorial step analytics event")]
    public class TrackTutorialStep : HutongGames.PlayMaker.FsmStateAction {
        [HutongGames.PlayMaker.Tooltip("Current tutorial step")]
        public HutongGames.PlayMaker.FsmInt tutorialStep;

        public override void OnEnter()
        {
            TutorialController tutorialController = Owner.GetComponent<TutorialController>();

            int currentTrackingStep = tutorialController.GetTrackingProgress();
            int trackingTutorialStep = tutorialStep.Value;
            
            // A step at or below the stored level was already reported, so replaying it sends
            // nothing.
            if (currentTrackingStep >= trackingTutorialStep)
            {
                Finish();
                return;
            }

            IAnalyticsProvider analyticsProvider = tutorialController.analyticsProvider;
            System.Collections.Generic.List<string> eventCategories = new System.Collections.Generic.List<string>(){"Tutorial", tutorialController.tutorialId.ToString()};

            // Fills in skipped steps: with stored 2 and step 5, events "3", "4" and "5" are sent,
            // each under the categories Tutorial and the tutorial id.
            for (int step = (currentTrackingStep + 1); step <= trackingTutorialStep; step++)
            {
                analyticsProvider.SendEvent(new DesignEvent(step.ToString(), null, eventCategories));
            }

            // Saved only after the events are sent; SetTrackingProgress only ever raises the
            // stored value.
            tutorialController.SetTrackingProgress(trackingTutorialStep);

            Finish();
        }
    }
}
