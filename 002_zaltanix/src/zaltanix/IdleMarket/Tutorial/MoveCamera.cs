/*
 * Moves the camera to the FSM's focus point over Duration, finishing on the system's callback,
 * with the final flag set false.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class MoveCamera : TutorialAction
    {
        public FsmVector3 FocusPoint;
        public FsmFloat Duration;
        
        public override void OnEnter()
        {
            TutorialSystem.MoveCamera(FocusPoint.Value, Duration.Value, Finish, false);
        }
    }
}
