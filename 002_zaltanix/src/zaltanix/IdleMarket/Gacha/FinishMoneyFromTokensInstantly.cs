using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Gacha
{
    
    /// <summary>
    /// Called when money animation should finish to be ready for the prize phase.
    /// </summary>
    public class FinishMoneyFromTokensInstantly : GachaAction
    {
        public override void OnEnter()
        {
            Controller.FinishMoneySequenceInstantly();
            Finish();
        }
    }
}
