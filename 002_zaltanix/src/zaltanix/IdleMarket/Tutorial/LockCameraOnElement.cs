/*
 * Locks the camera onto the scene object stored in SceneObject, passing its Value as is, then
 * finishes the state immediately.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class LockCameraOnElement : TutorialAction
    {
        public FsmGameObject SceneObject;
        
        public override void OnEnter()
        {
            TutorialSystem.LockCameraOnElement(SceneObject.Value);
            Finish();
        }
    }
}
