/*
 * PlayMaker action that narrows input during a tutorial step. On entry it gets the
 * FilteredInputModule from the owner's TutorialController and hands it two things: the one object
 * whose touches fire OnTouchHandled, and the objects that may be touched without firing anything.
 * It then routes handled and unhandled touches to FSM events so the state's transitions can react.
 * The filter stays in place until UnfilterInput or the finish action clears it.
 */
using UnityEngine;

using input = zaltanix.input;

namespace zaltanix.tutorial.actions
{
    [HutongGames.PlayMaker.ActionCategory("Tutorial")]
    [HutongGames.PlayMaker.Tooltip("Filters the input module events")]
    public class FilterInput : HutongGames.PlayMaker.FsmStateAction
    {
        [HutongGames.PlayMaker.Tooltip("GameObject name that can receive input and triggers the OnTouchHandled event (if \"\" all GameObjects can receive input)")]
        public HutongGames.PlayMaker.FsmString clickableObject;
        [HutongGames.PlayMaker.Tooltip("GameObject names  that can receive input but don't trigger events")]
        public HutongGames.PlayMaker.FsmString[] clickableWithoutCallbackObjects;

        public override void Reset()
        {
            clickableObject = "fdsagdfhgfdhdgasd";
            clickableWithoutCallbackObjects = new HutongGames.PlayMaker.FsmString[0];
        }

        public override void OnEnter()
        {
            // Requires the FSM's owner to carry a TutorialController.
            input.FilteredInputModule filteredInputModule = this.Owner.GetComponent<TutorialController>().inputModule;
            filteredInputModule.clickableObject = clickableObject.Value;

            // FsmString values are copied into plain strings, because the module takes a string
            // array.
            string[] clickableObjectsParam = new string[clickableWithoutCallbackObjects.Length];
            for (int i = 0; i < clickableWithoutCallbackObjects.Length; i++) {
                clickableObjectsParam[i] = clickableWithoutCallbackObjects[i].Value;
            }

            filteredInputModule.clickableWithoutCallbackObjects = clickableObjectsParam;
            filteredInputModule.onTouchUnhandled = () => {
                Fsm.Event("OnTouchUnhandled");
            };
            filteredInputModule.onTouchHandled = () => {
                Fsm.Event("OnTouchHandled");
            };
            // Finishing right away leaves the callbacks in place; the events are sent later to
            // whichever state the FSM is then in.
            Finish();
        }
    }
}
