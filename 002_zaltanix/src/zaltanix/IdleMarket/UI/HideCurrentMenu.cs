/*
 * PlayMaker action hiding the current menu via UISystem. With waitForAnimation, the state finishes
 * from the hide callback; otherwise it finishes immediately.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.UI
{
    public class HideCurrentMenu : UIAction
    {
        public FsmBool waitForAnimation;
        
        public override void OnEnter()
        {
            if (waitForAnimation.Value)
            {
                UISystem.HideCurrentMenu(Finish);
            }
            else
            {
                UISystem.HideCurrentMenu(null);
                Finish();
            }
        }
    }
}
