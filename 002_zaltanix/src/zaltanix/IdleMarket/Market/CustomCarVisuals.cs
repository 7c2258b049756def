using Zaltanix.IdleMarket.Cars;
using UnityEngine;

namespace Zaltanix.IdleMarket.Market
{
    /// <summary>
    /// The car and plane looks of a decoration scene, found by MarketView once the scene loads.
    /// </summary>
    public class CustomCarVisuals : MonoBehaviour
    {
        public CarSystem.Visuals CarVisuals;
        public CarSystem.PlaneVisuals[] PlaneVisals = new CarSystem.PlaneVisuals[0];
    }
}
