using Zaltanix.IdleMarket.Market;
using HutongGames.PlayMaker;
using Zenject;

// This is a Play Maker Action for the Cars

namespace Zaltanix.IdleMarket.Cars
{
    /// <summary>
    /// Base class for PlayMaker car actions; the systems are supplied by Zenject injection.
    /// </summary>
    [ActionCategory("Zaltanix/Car")]
    public abstract class CarAction : FsmStateAction
    {
        [Inject] protected MarketSystem MarketSystem { get; private set; }

        [Inject] protected CarSystem CarSystem { get; private set; }
    }
}
