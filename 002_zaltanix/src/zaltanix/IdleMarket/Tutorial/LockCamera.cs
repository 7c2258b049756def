/*
 * Tells the tutorial system to lock the camera, then ends the state immediately.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class LockCamera : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.LockCamera();
            Finish();
        }
    }
}
