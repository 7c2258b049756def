/*
 * Finishes as soon as it is entered, calling nothing on the tutorial system.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class ResumeCarsSpawning : TutorialAction
    {
        public override void OnEnter()
        {
            Finish();
        }
    }
}
