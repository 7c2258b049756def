/*
 * Drives one PlayMaker-scripted tutorial and stores its progress on the server. Enable scans the
 * FSM for resumable-step actions to choose a starting state, wires each finish action it reaches
 * so that it stops the FSM and calls finishCallback, and marks the local user as running this
 * tutorial; Disable undoes that. Progress is kept under "tutorial_" plus tutorialId, where
 * COMPLETED_PROGRESS_LEVEL means done, and analytics step tracking is kept under a separate id.
 * The FSM actions reach this component through Owner.GetComponent to use its injected services.
 */
using UnityEngine;
using System;
using Zenject;
using Zaltanix.Core.Analytics;

using corebase = zaltanix.corebase;
using client = zaltanix.coreserver.calls.progress;

namespace zaltanix.tutorial
{
    public class TutorialController : MonoBehaviour
    {
        public PlayMakerFSM fsm;
        public string tutorialId;
        public delegate void OnTutorialFinished();

        /// <summary>
        /// Progress value that means finished; once a record holds it, SetProgress never changes
        /// it.
        /// </summary>
        public const int COMPLETED_PROGRESS_LEVEL = 100000;

        [Inject(Id = "localplayer"), HideInInspector]
        public corebase.user.UserModel userModel;
        [Inject, HideInInspector]
        public input.FilteredInputModule inputModule;
        [Inject, HideInInspector]
        public IAnalyticsProvider analyticsProvider;
        [Inject(Id = "localplayer"), HideInInspector]
        public corebase.IGameDynamicModel gameDynamicModel;
        [Inject, HideInInspector]
        public coreserver.calls.CallFactory callFactory;
        [HideInInspector]
        public Zaltanix.Core.Game.Audio.AudioSystem audioSystem;
        
        /// <summary>
        /// Called when the tutorial ends, or when Enable finds no state to run; TaskInitTutorial
        /// sets it to complete its task.
        /// </summary>
        public OnTutorialFinished finishCallback;

        [Inject]
        private corebase.GameSettings _gameSettings;

        public string progressId { get { return "tutorial_" + tutorialId; }}
        public string trackingProgressId { get { return "tutorial_track_" + tutorialId; }}
        public bool isRunning { get; private set; }

        public bool CanBeEnabled()
        {
            if (fsm == null)
            {
                return false;
            }

            // This settings switch only counts in debug builds.
            if (Debug.isDebugBuild && _gameSettings.TUTORIAL_DISABLED) {
                return false;
            }

            // An optional condition component on the same GameObject can veto the tutorial.
            ITutorialCondition tutorialCondition = gameObject.GetComponent<ITutorialCondition>();
            if (tutorialCondition != null && !tutorialCondition.CanEnableTutorial()) {
                return false;
            }

            if (IsTutorialCompleted()) {
                return false;
            }

            return true;
        }

        public void Enable()
        {
            // Guards against a second call restarting an FSM that is already running.
            if (isRunning) {
                return;
            }

            HutongGames.PlayMaker.FsmState state = null;
            actions.ResumableTutorialStep stepWithKeyActions = null;

            // A state qualifies only if each of its actions is a ResumableTutorialStep whose
            // ShouldResume is true and whose tutorialStep is lower than the best step found so
            // far. A later qualifying state replaces an earlier one, so the lowest step wins:
            // states with steps 3 then 1 choose the step-1 state, and states with steps 1 then 3
            // keep step 1. A state with no actions also qualifies and resets the comparison to
            // null.
            foreach (HutongGames.PlayMaker.FsmState s in fsm.Fsm.States)
            {
                bool isRootState = true;
                actions.ResumableTutorialStep currentResumableTutorial = null;

                foreach(HutongGames.PlayMaker.FsmStateAction a in s.Actions)
                {
                    actions.FinishTutorialOLD finishTutorial = a as actions.FinishTutorialOLD;
                    if (finishTutorial != null)
                    {
                        // A finish action disqualifies its state and ends the scan of that state;
                        // it gets the callback only if the scan reaches it before another action
                        // ends the scan.
                        isRootState = false;
                        // The callback stops and disables the FSM before reporting the end, so
                        // finishCallback sees isRunning as false.
                        finishTutorial.SetFinishCallback(() => {
                            fsm.Fsm.Stop();
                            fsm.enabled = false;
                            isRunning = false;

                            if (finishCallback != null) {
                                finishCallback();
                            }
                        });
                        break;
                    }

                    actions.ResumableTutorialStep resumableStep = a as actions.ResumableTutorialStep;
                    // An action that is not a resumable step arrives here as null, fails the check
                    // and disqualifies its state.
                    if (!IsEarlierValidResumableStep(resumableStep, stepWithKeyActions)) {
                        isRootState = false;
                        break;
                    }
                    currentResumableTutorial = resumableStep;
                }

                if (isRootState)
                {
                    stepWithKeyActions = currentResumableTutorial;
                    state = s;
                }
            }

            if (state != null)
            {
                isRunning = true;

                userModel.isTutorialRunning = true;
                userModel.currentTutorialId = tutorialId;

                fsm.enabled = true;
                // The FSM is started and then switched at once to the chosen state.
                fsm.Fsm.Start();

                fsm.Fsm.SwitchState(state);
            }
            else
            {
                // With no state to resume, the tutorial counts as finished: progress is set to
                // completed, and the completion event is sent only if that call was actually made.
                if(SetProgress(COMPLETED_PROGRESS_LEVEL)){
                    TrackTutorialCompletion();
                }

                if (finishCallback != null) {
                    finishCallback();
                }
            }
        }

        public void TrackTutorialCompletion()
        {
            TutorialCompletionEvent tutorialEvent = new TutorialCompletionEvent(tutorialId.ToString());
            analyticsProvider.SendEvent(tutorialEvent);
        }

        public bool IsTutorialCompleted()
        {
            return GetProgress() == COMPLETED_PROGRESS_LEVEL;
        }

        public int GetProgress()
        {
            return gameDynamicModel.GetProgressLevel(progressId);
        }

        /// <summary>
        /// Sends the new level only when no record exists yet, or when the stored level is not
        /// completed and is either lower than the new level or the new level is the completed one.
        /// For example, with stored 3, a new level of 2 returns false and 5 returns true; with
        /// stored 100000 the method always returns false. The return value tells whether a call was
        /// sent, not whether the server accepted it.
        /// </summary>
        public bool SetProgress(int progressLevel)
        {
            Zaltanix.Core.Game.Base.Model.Progress.ProgressDynamicModel oldProgress = gameDynamicModel.GetProgressByTemplateId(progressId);
            if (oldProgress != null) {
                if (oldProgress.currentLevel != COMPLETED_PROGRESS_LEVEL) {
                    if (oldProgress.currentLevel < progressLevel || progressLevel == COMPLETED_PROGRESS_LEVEL) {
                        DoSetProgress(progressLevel, progressId);
                        return true;
                    }
                }
            } else {
                DoSetProgress(progressLevel, progressId);
                return true;
            }
            return false;
        }

        private void DoSetProgress(int progressLevelToSend, string progressIdToSend) {
            // Builds and fires a server call through the factory; this code does not update
            // gameDynamicModel itself.
            client.CallProgressSet call = callFactory.Create<client.CallProgressSet>();
            call.chapter = progressIdToSend;
            call.currentLevel = progressLevelToSend;
            call.Call();
        }

        public int GetTrackingProgress()
        {
            return gameDynamicModel.GetProgressLevel(trackingProgressId);
        }

        /// <summary>
        /// Same rule as SetProgress without the completed-level case: the tracking value only moves
        /// up, so stored 4 ignores 4 and 2 but sends 6.
        /// </summary>
        public bool SetTrackingProgress(int progressLevel)
        {
            Zaltanix.Core.Game.Base.Model.Progress.ProgressDynamicModel oldProgress = gameDynamicModel.GetProgressByTemplateId(trackingProgressId);
            if (oldProgress != null) {
                if (oldProgress.currentLevel < progressLevel) {
                    DoSetProgress(progressLevel, trackingProgressId);
                    return true;
                }
            } else {
                DoSetProgress(progressLevel, trackingProgressId);
                return true;
            }
            return false;
        }

        public void Disable()
        {
            isRunning = false;
            // The user model is cleared only when it names this tutorial, so disabling one
            // tutorial leaves another running tutorial's record alone.
            if (userModel.currentTutorialId == tutorialId) {
                userModel.isTutorialRunning = false;
                userModel.currentTutorialId = null;
            }

            if (fsm != null)
            {
                fsm.Fsm.Stop();
                fsm.enabled = false;
            }
        }

        /// <summary>
        /// Empty hook for subclasses; TaskInitTutorial calls it before Disable.
        /// </summary>
        public virtual void ResetTutorial()
        {

        }

        public virtual void SkipTutorial()
        {
            actions.ResumableTutorialStep resumableTutorialStep = null;

            actions.FinishTutorialOLD finishTutorial = null;

            HutongGames.PlayMaker.FsmState[] fsmStates = fsm.Fsm.States;
            // The first pass finds the lowest-numbered resumable step whose ShouldResume is true
            // and remembers the first FinishTutorialOLD met in scan order. Both must exist,
            // because both are dereferenced below.
            foreach (HutongGames.PlayMaker.FsmState s in fsmStates)
            {
                foreach(HutongGames.PlayMaker.FsmStateAction a in s.Actions)
                {
                    actions.ResumableTutorialStep resumableStep = a as actions.ResumableTutorialStep;
                    if (IsEarlierValidResumableStep(resumableStep, resumableTutorialStep))
                    {
                        resumableTutorialStep = resumableStep;
                        break;
                    }
                    else if(finishTutorial == null)
                    {
                        finishTutorial = a as actions.FinishTutorialOLD;
                    }
                }
            }
         
            // The second pass skips every resumable step numbered at or above that lowest step.
            foreach (HutongGames.PlayMaker.FsmState s in fsm.Fsm.States)
            {
                foreach (HutongGames.PlayMaker.FsmStateAction a in s.Actions)
                {
                    actions.ResumableTutorialStep resumableStep = a as actions.ResumableTutorialStep;
                    if (resumableStep != null && resumableStep.tutorialStep.Value >= resumableTutorialStep.tutorialStep.Value) {
                        resumableStep.SkipTutorialStep();
                    }
                }
            }

            // Ends the tutorial through the same finish-action path the FSM itself would take.
            finishTutorial.DoFinishTutorial();
        }

        private bool IsEarlierValidResumableStep(actions.ResumableTutorialStep newStep, actions.ResumableTutorialStep previousEarliestStep)
        {
            // True when newStep is a resumable step that wants to resume and is numbered lower
            // than previousEarliestStep, or when there is no previous step yet.
            return newStep != null && newStep.ShouldResume() && (previousEarliestStep == null || newStep.tutorialStep.Value < previousEarliestStep.tutorialStep.Value);
        }
    }
}
