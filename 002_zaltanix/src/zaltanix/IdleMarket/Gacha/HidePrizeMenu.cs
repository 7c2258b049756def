/*
 * PlayMaker action that hides the prize menu over the given duration.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Gacha
{
    public class HidePrizeMenu : GachaAction
    {
        public FsmFloat duration;
        public FsmBool waitForAnimation;

        public override void OnEnter()
        {
            // When waiting, Finish is passed as the completion callback, so the state ends only
            // after the menu has deactivated.
            if (waitForAnimation.Value)
            {
                Controller.HideMenu(duration.Value, onFinished: Finish);
            }
            else
            {
                Controller.HideMenu(duration.Value);
                Finish();
            }
        }
    }

}
