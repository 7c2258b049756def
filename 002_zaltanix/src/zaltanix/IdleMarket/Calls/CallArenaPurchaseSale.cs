using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using zaltanix.coreserver.calls;

namespace Zaltanix.IdleMarket.Calls
{
    /// <summary>
    /// The sale purchase of the market's arena; its factory hands out the purchase call.
    /// </summary>
    public class CallArenaPurchaseSale : CallPurchaseSale
    {
        public class FactoryArenaPurchaseSale : CallCreator<CallPurchaseSale>
        {
        }
    }
}
