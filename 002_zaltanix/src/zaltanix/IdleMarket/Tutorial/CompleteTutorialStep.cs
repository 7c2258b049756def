/*
 * PlayMaker action marking one numbered step of the chosen tutorial complete, skipping that call
 * when no Step variable is assigned, then finishing the state.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    [Tooltip("Completes a step of the tutorial")]
    public class CompleteTutorialStep : TutorialAction
    {
        public ETutorial Tutorial;
        public FsmInt Step;
        
        public override void OnEnter()
        {
            if (Step != null)
            {
                TutorialSystem.CompleteStep(Tutorial, Step.Value);
            }
            
            Finish();
        }
    }
}
