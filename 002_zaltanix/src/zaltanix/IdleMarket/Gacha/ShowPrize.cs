/*
 * PlayMaker action that shows the prize at the FSM index and finishes immediately, with its money
 * calculation already applied.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Gacha
{
    public class ShowPrize : GachaAction
    {
        public FsmInt index;

        public override void OnEnter()
        {
            Controller.ShowPrize(index.Value);
            Finish();
        }
    }
}
