using UnityEngine;

namespace Zaltanix.IdleMarket.Utils.Animations
{
    /// <summary>
    /// Told by a FinishReporter when its animator state exits.
    /// </summary>
    public interface IAnimationFinishListener
    {
        void OnAnimationFinished(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
    }
}
