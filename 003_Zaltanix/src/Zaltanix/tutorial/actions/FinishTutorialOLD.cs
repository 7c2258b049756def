/*
 * Final action of a tutorial FSM. On entry it removes the input filter, clears the user model's
 * running-tutorial fields and sends the completion analytics event. It then invokes the callback
 * registered by TutorialController.Enable, which stops the FSM and calls the controller's own
 * finishCallback.
 */
using UnityEngine;
using Zaltanix.Core.Analytics;
using zaltanix.tutorial;


namespace zaltanix.tutorial.actions
{
    [HutongGames.PlayMaker.ActionCategory("Tutorial")]
    [HutongGames.PlayMaker.Tooltip("Finishes the tutorial execution")]
    public class FinishTutorialOLD : HutongGames.PlayMaker.FsmStateAction {
        public delegate void OnTutorialFinished();

        private TutorialController _tutorialController;
        private OnTutorialFinished _finishCallback;

        public void SetFinishCallback(OnTutorialFinished finishCallback)
        {
            _finishCallback = finishCallback;
        }

        public override void OnEnter()
        {
            // The controller is cached only between OnEnter and OnExit, and DoFinishTutorial reads
            // it.
            _tutorialController = Owner.GetComponent<TutorialController>();

            Finish();
            DoFinishTutorial();
        }

        public override void OnExit()
        {
            _tutorialController = null;
        }

        public virtual void DoFinishTutorial() {
            UnfilterInput.Unfilter(Owner.GetComponent<TutorialController>().inputModule);

            corebase.user.UserModel userModel = _tutorialController.userModel;
            userModel.isTutorialRunning = false;
            userModel.currentTutorialId = null;

            _tutorialController.TrackTutorialCompletion();

            // If Enable never set a callback, only the cleanup above happens.
            if (_finishCallback != null) { 
                _finishCallback();
            }
        }
    }
}
