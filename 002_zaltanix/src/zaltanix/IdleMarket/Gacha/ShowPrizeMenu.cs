using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Gacha
{
    /// <summary>
    /// PlayMaker action that shows the prize menu for the FSM index over a duration.
    /// </summary>
    public class ShowPrizeMenu : GachaAction
    {
        public FsmInt index;
        public FsmFloat duration;
        public FsmBool waitForAnimation;

        public override void OnEnter()
        {
            // When waiting, the state finishes only when the show tween completes or
            // FinishMenuSequenceInstantly forces it.
            if(waitForAnimation.Value)
            {
                Controller.ShowMenu(index.Value, duration.Value, onFinished: Finish);
            }
            else
            {
                Controller.ShowMenu(index.Value, duration.Value);
                Finish();
            }
        }
    }
}
