/*
 * Popup type that adds no members and uses the MarketPopup behavior unchanged.
 */
using zaltanix.ui;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Zaltanix.Core.Game.Utils;

using Zaltanix.IdleMarket.UI.Buttons;


namespace Zaltanix.IdleMarket.UI.Popups
{
    public class WaitingServerResponsePopup : MarketPopup
    {

    }
}
