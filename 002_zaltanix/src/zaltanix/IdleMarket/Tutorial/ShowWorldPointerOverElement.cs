/*
 * Points the world pointer at the scene element's position plus Offset, e.g.
 * (2,0,5)+(0,1.5,0)=(2,1.5,5), finishing on the system's callback.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;
using UnityEngine;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class ShowWorldPointerOverElement : TutorialAction
    {
        public FsmGameObject SceneElement;
        public FsmVector3 Offset;
        
        public override void OnEnter()
        {
            var position = SceneElement.Value.transform.position + Offset.Value;
            TutorialSystem.ShowWorldPointer(position, Finish);
        }
    }
}
