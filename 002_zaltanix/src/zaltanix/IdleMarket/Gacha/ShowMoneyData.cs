/*
 * PlayMaker action that shows the money-from-tokens panel over the given duration.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Gacha
{
    public class ShowMoneyData : GachaAction
    {
        public FsmFloat duration;
        public FsmBool waitForAnimation;

        public override void OnEnter()
        {
            // When waiting, Finish runs from the tween's completion callback; otherwise the state
            // ends immediately while the animation continues.
            if (waitForAnimation.Value)
            {
                Controller.ShowMoneyData(duration.Value, onFinished: Finish);
            }
            else
            {
                Controller.ShowMoneyData(duration.Value);
                Finish();
            }
        }
    }
}
