/*
 * PlayMaker action hiding the header over the state's duration. With waitForAnimation, UISystem
 * receives Finish as its completion callback; otherwise the state finishes immediately.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.UI
{
    public class HideHeaderMenu : UIAction
    {
        public FsmFloat duration;
        public FsmBool waitForAnimation;
        
        public override void OnEnter()
        {
            if (waitForAnimation.Value)
            {
                UISystem.HideHeader(duration.Value, Finish);
            }
            else
            {
                UISystem.HideHeader(duration.Value, null);
                Finish();
            }
        }
    }
}
