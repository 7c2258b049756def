/*
 * Moves the camera to the scene object's position over Duration, finishing on callback; the final
 * flag is true only when this action's Name equals GENERAL_MANAGER.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class MoveCameraOverElement : TutorialAction
    {
        public FsmGameObject SceneObject;
        public FsmFloat Duration;
        
        public override void OnEnter()
        {
            var isGeneralManager = this.Name == "GENERAL_MANAGER";
            TutorialSystem.MoveCamera(SceneObject.Value.transform.position, Duration.Value, Finish,
                isGeneralManager);
        }
    }
}
