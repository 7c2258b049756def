/*
 * PlayMaker branch that asks the controller whether the index is a valid prize, then sends Yes or
 * No and finishes.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Gacha
{
    public class HasPrize : GachaAction
    {
        public FsmInt index;

        public override void OnEnter()
        {
            if (Controller.HasPrize(index.Value))
            {
                Fsm.Event("Yes");
            }
            else
            {
                Fsm.Event("No");
            }

            Finish();
        }
    }
}
