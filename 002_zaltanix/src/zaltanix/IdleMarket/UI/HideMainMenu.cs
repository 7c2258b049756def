/*
 * PlayMaker action: asks UISystem to hide the main menu, then finishes without waiting.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.UI
{
    public class HideMainMenu : UIAction
    {
        public override void OnEnter()
        {
            UISystem.HideMainMenu(0.2f);
            Finish();
        }
    }
}
