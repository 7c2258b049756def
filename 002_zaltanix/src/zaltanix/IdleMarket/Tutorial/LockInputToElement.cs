/*
 * Calls the same input lock as LockInput but with the element name read from the FSM string, then
 * finishes.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class LockInputToElement : TutorialAction
    {
        public FsmString ElementName;
        
        public override void OnEnter()
        {
            TutorialSystem.LockInput(ElementName.Value);
            Finish();
        }
    }
}
