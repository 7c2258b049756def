/*
 * Locks tutorial input using a fixed element name string instead of an FSM value, then finishes.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class LockInput : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.LockInput("perrito_bonito_123");
            Finish();
        }
    }
}
