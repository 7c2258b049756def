/*
 * Hides the UI pointer and ends the state straight away, with no completion callback.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class HideUiPointer : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.HideUiPointer();
            Finish();
        }
    }
}
