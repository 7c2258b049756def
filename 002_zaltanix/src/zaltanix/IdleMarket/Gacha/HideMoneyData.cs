/*
 * PlayMaker action that hides the money panel over the given duration.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Gacha
{
    public class HideMoneyData : GachaAction
    {
        public FsmFloat duration;
        public FsmBool waitForAnimation;

        public override void OnEnter()
        {
            // When waiting, Finish becomes the tween's completion callback, so the state ends only
            // after the hide animation.
            if (waitForAnimation.Value)
            {
                Controller.HideMoneyData(duration.Value, onFinished: Finish);
            }
            else
            {
                Controller.HideMoneyData(duration.Value);
                Finish();
            }
        }
    }
}
