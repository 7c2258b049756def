/*
 * Locks tutorial input to generators of the type chosen in the inspector, using the selection
 * controller's eType enum, then finishes immediately.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;
using static Zaltanix.IdleMarket.Selection.SelectController;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class LockInputToGenerator : TutorialAction
    {
        public eType GeneratorType;
        
        public override void OnEnter()
        {
            TutorialSystem.LockInputToGeneratorType(GeneratorType);
            Finish();
        }
    }
}
