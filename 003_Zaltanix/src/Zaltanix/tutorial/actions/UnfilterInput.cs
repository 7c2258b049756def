/*
 * PlayMaker action that lifts the tutorial input filter and finishes at once. Unfilter is static
 * so that FinishTutorialOLD can clear the same fields.
 */
using UnityEngine;

using input = zaltanix.input;

namespace zaltanix.tutorial.actions
{
    [HutongGames.PlayMaker.ActionCategory("Tutorial")]
    [HutongGames.PlayMaker.Tooltip("Removes the input module filters")]
    public class UnfilterInput : HutongGames.PlayMaker.FsmStateAction
    {
        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            Unfilter(Owner.GetComponent<TutorialController>().inputModule);
            Finish();
        }


        public static void Unfilter(input.FilteredInputModule inputModule)
        {
            // Nulls both filter lists and both callbacks, so the module stops sending the FSM
            // events that FilterInput wired up.
            inputModule.clickableObject = null;
            inputModule.clickableWithoutCallbackObjects = null;
            inputModule.onTouchUnhandled = null;
            inputModule.onTouchHandled = null;
        }
    }
}
