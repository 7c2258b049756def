/*
 * Shows the black cover over Duration, leaving the state running until the tutorial system calls
 * Finish back.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class ShowBlackCover : TutorialAction
    {
        public FsmFloat Duration;
        
        public override void OnEnter()
        {
            TutorialSystem.ShowBlackCover(Duration.Value, Finish);
        }
    }
}
