using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Gacha
{
    
    /// <summary>
    /// Finishes the menu sequence instantly.
    /// </summary>
    public class FinishPrizeMenuSequence : GachaAction
    {
        public override void OnEnter()
        {
            Controller.FinishMenuSequenceInstantly();
            Finish();
        }
    }
}
