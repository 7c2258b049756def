/*
 * Starts the tutorial picked in the inspector through the tutorial system and ends the state
 * immediately.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    [TitleAttribute("Start Tutorial")]
    public class StartTutorial : TutorialAction
    {
        public ETutorial Tutorial;
        
        public override void OnEnter()
        {
            TutorialSystem.StartTutorial(Tutorial);
            Finish();
        }
    }
}
