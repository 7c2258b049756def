/*
 * PlayMaker branch that sends Yes when the latest ShowPrize produced money from tokens, and No
 * otherwise.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Gacha
{
    public class HasMoneyFromTokens : GachaAction
    {
        public override void OnEnter()
        {
            // The event is sent before Finish, so the FSM transition follows this choice.
            if(Controller.MoneyFromTokens > 0)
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
