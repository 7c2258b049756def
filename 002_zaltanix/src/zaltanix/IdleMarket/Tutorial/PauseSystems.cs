/*
 * Asks the tutorial system to pause its systems and finishes the state straight away.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class PauseSystems : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.PauseSystems();
            Finish();
        }
    }
}
