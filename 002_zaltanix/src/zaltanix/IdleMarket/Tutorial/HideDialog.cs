/*
 * Hides the tutorial dialog; the state stays active until the hide callback runs.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class HideDialog : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.HideDialog(Finish);
        }
    }
}
