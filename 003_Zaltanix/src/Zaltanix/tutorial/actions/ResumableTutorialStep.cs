/*
 * Marker action that numbers a tutorial step so TutorialController can choose where to resume and
 * which steps to skip. The base class never asks to resume and skips nothing; subclasses override
 * ShouldResume and SkipTutorialStep.
 */
using UnityEngine;
using Zaltanix.Core.Analytics;
using zaltanix.tutorial;


namespace zaltanix.tutorial.actions
{
    [HutongGames.PlayMaker.ActionCategory("Tutorial")]
    [HutongGames.PlayMaker.Tooltip("Allows the tutorial to resume from this step")]
    public class ResumableTutorialStep : HutongGames.PlayMaker.FsmStateAction {
        [HutongGames.PlayMaker.Tooltip("Tutorial step index (the lowest valid index will be chosen to resume the tutorial")]
        public HutongGames.PlayMaker.FsmInt tutorialStep;

        public override void Reset()
        {
            tutorialStep = -1;
        }

        public override void OnEnter()
        {
            // Does no work in the FSM itself and finishes on entry.
            Finish();
        }

        public virtual bool ShouldResume()
        {
            return false;
        }

        public virtual void SkipTutorialStep()
        {
        }
    }
}
