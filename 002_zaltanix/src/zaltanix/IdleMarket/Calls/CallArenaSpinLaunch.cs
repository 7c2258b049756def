using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;

namespace Zaltanix.IdleMarket.Calls
{
    /// <summary>
    /// The gacha spin of the market's arena; its factory hands out the spin call.
    /// </summary>
    public class CallArenaSpinLaunch : CallSpinLaunch
    {
        public class FactoryArenaSpinLaunch : CallCreator<CallSpinLaunch>
        {
        }
    }
}
