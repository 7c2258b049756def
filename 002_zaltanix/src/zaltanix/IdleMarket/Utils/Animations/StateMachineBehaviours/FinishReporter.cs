/*
 * Animator state behaviour that forwards each state exit to its assigned listener; while no
 * listener is set, exits are ignored.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils.Animations.StateMachineBehaviours
{
    public class FinishReporter : StateMachineBehaviour
    {
        public IAnimationFinishListener listener;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (listener != null)
            {
                listener.OnAnimationFinished(animator, stateInfo, layerIndex);
            }
        }
    }
}
