/*
 * Ends the gacha animation state: tells the shared controller the PlayMaker animation has
 * finished, then finishes the action.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Gacha
{
    public class FinishGachaAnimation : GachaAction
    {
        public override void OnEnter()
        {
            Controller.OnPlayMakerFinished();
            Finish();
        }
    }
}
