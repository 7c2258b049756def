/*
 * PlayMaker action: disables the main menu via UISystem, then finishes at once.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.UI
{
    public class DisableMainMenu : UIAction
    {
        public override void OnEnter()
        {
            UISystem.DisableMainMenu();
            Finish();
        }
    }
}
