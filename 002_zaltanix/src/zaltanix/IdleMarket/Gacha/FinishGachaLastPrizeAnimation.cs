/*
 * Ends the last-prize animation state: reports completion of the last prize to the controller,
 * then finishes the action.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Gacha
{
    public class FinishGachaLastPrizeAnimation : GachaAction
    {
        public override void OnEnter()
        {
            Controller.OnPlayMakerLastPrizeFinished();
            Finish();
        }
    }
}
