/*
 * Popup whose only logic is a PlayerPrefs flag recording whether it has been shown. The getter is
 * true only when the stored int is 1, and an absent key reads 0, giving false.
 */
using zaltanix.ui;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Zaltanix.Core.Game.Utils;

using Zaltanix.IdleMarket.UI.Buttons;


namespace Zaltanix.IdleMarket.UI.Popups
{
    public class QuantitiesPopup : MarketPopup
    {
        public bool HasBeenShownBefore 
        {
            get
            {
                return PlayerPrefs.GetInt("QUANTITIES_POPUP_SHOWN") == 1;
            }
            set
            {
                PlayerPrefs.SetInt("QUANTITIES_POPUP_SHOWN", 1);
            }
        }
    }
}
