/*
 * Hides the world-space pointer, holding the state open until the tutorial system invokes Finish.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class HideWorldPointer : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.HideWorldPointer(Finish);
        }
    }
}
