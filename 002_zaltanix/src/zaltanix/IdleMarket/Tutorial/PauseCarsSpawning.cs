/*
 * Ends the state immediately; entering it makes no call to the tutorial system.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class PauseCarsSpawning : TutorialAction
    {
        public override void OnEnter()
        {
            Finish();
        }
    }
}
