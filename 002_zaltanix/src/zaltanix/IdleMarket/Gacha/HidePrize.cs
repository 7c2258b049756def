/*
 * PlayMaker action that destroys the current prize figure and finishes at once.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Gacha
{
    public class HidePrize : GachaAction
    {
        public override void OnEnter()
        {
            Controller.HidePrize();
            Finish();
        }
    }
}
