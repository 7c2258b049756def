/*
 * PlayMaker action that saves the owner tutorial's progress level and finishes at once.
 * SetProgress ignores a level at or below the stored one unless it is the completed value, and
 * ignores every change once the tutorial is completed.
 */
using UnityEngine;

namespace zaltanix.tutorial.actions
{
    [HutongGames.PlayMaker.ActionCategory("Tutorial")]
    [HutongGames.PlayMaker.Tooltip("Sets the tutorial persistente progress level")]
    public class SetTutorialProgress : HutongGames.PlayMaker.FsmStateAction {
        [HutongGames.PlayMaker.Tooltip("New progress level to set")]
        public HutongGames.PlayMaker.FsmInt progressLevel;

        public override void OnEnter()
        {
            TutorialController tutorialController = Owner.GetComponent<TutorialController>();

            tutorialController.SetProgress(progressLevel.Value);

            Finish();
        }
    }
}
