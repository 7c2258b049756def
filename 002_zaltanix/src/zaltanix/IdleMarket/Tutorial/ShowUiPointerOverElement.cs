/*
 * Looks up a scene object by name and points the UI pointer at it with an offset; the state
 * finishes either way.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;
using UnityEngine;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class ShowUiPointerOverElement : TutorialAction
    {
        public FsmString ElementName;
        public FsmVector2 Offset;
        public override void OnEnter()
        {
            DortanorLog.Log("展示教学UI",ElementName.Value);
            // GameObject.Find skips inactive objects, so an inactive element takes the error
            // branch.
            var o = GameObject.Find(ElementName.Value);
            DortanorLog.Log("展示教学UI",o != null ? o.name : null);
            if (o != null)
            {
                TutorialSystem.ShowUiPointer(o, Offset.Value);
            }
            else
            {
                DortanorLog.Error("Unable to find object with name " + ElementName.Value);
            }
            
            Finish();
        }
    }
}
