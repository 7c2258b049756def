/*
 * Hides the black cover over the given Duration and finishes the state only when the tutorial
 * system calls back.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class HideBlackCover : TutorialAction
    {
        public FsmFloat Duration;
        
        public override void OnEnter()
        {
            TutorialSystem.HideBlackCover(Duration.Value, Finish);
        }
    }
}
