/*
 * A market action that spawns a money van and places it in its parking slot immediately, without
 * any travel. It writes the van's visual object to VanReferenceOutput and then finishes.
 */
using HutongGames.PlayMaker;
using Zaltanix.IdleMarket.Parking.MoneyVans;

namespace Zaltanix.IdleMarket.Market
{

    public class SpawnMoneyVanParked : MarketAction
    {
        public FsmGameObject VanReferenceOutput;

        public override void OnEnter()
        {
            MoneyVanView newMoneyVan = GameplaySystem.MoneyVanSystem.SpawnVan();
            newMoneyVan.FinishTravelToParkingSlotInstantly();
            VanReferenceOutput.Value = newMoneyVan.VisualElement;
            Finish();
        }

    }
}
