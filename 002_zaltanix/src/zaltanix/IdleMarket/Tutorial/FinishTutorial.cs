/*
 * PlayMaker action that releases the tutorial input lock before marking the selected tutorial
 * finished, then ends the state at once.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    [TitleAttribute("Finish Tutorial")]
    public class FinishTutorial : TutorialAction
    {
        public ETutorial Tutorial;
        
        public override void OnEnter()
        {
            TutorialSystem.UnlockInput();
            TutorialSystem.FinishTutorial(Tutorial);
            Finish();
        }
    }
}
