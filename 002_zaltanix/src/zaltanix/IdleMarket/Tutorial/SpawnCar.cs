/*
 * Spawns a car via the tutorial system and writes its visual object into the FSM variable for
 * later states, then finishes.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class SpawnCar : TutorialAction
    {
        [BehaviorDesigner.Runtime.Tasks.Tooltip("Car spawned in this action. Associate this with a variable in the FSM.")]
        public FsmGameObject SpawnedCar;
        
        public override void OnEnter()
        {
            var car = TutorialSystem.SpawnCar();

            // Any missing link leaves the variable unchanged rather than throwing.
            if (SpawnedCar != null && car != null && car.View != null)
            {
                SpawnedCar.Value = car.View.VisualObject;
            }
            
            Finish();
        }
    }
}
