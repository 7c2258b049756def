using UnityEngine.UI;

namespace Zaltanix.IdleMarket.UI.Buttons
{
    /// <summary>
    /// The game's button: a UI Button whose onClick the menus listen to.
    /// </summary>
    public class MarketButton : Button
    {
    }
}
