/*
 * Nothing here updates by itself. Callers set requiredPrice and call Refresh to redraw the label,
 * and call ShowAsNormal or ShowAsMaxReached to choose which area is active. The colour therefore
 * only follows the player's money when Refresh runs again.
 */
using TMPro;
using UnityEngine;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Market;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Buttons
{
    /// <summary>
    /// The price area of a buy button. It shows requiredPrice, coloured by whether the player's
    /// money covers it, or a "max reached" area instead.
    /// </summary>
    public class ButtonPriceReactive : MonoBehaviour
    {
        [SerializeField] private GameObject _normalArea;
        [SerializeField] private GameObject _maxReachedArea;
        [SerializeField] private TextMeshProUGUI _priceLabel;
        [SerializeField] private Color _affordableColor = Color.white;
        [SerializeField] private Color _notAffordableColor = Color.red;

        [Inject] private MarketSystem _marketSystem;

        public double requiredPrice;

        public void Refresh()
        {
            // Without a label Refresh draws nothing, while the area switching still works.
            if (_priceLabel == null)
                return;

            _priceLabel.text = requiredPrice.ToShortUnitWithUnits();
            // Money equal to the price counts as affordable: 100 money against a price of 100
            // gives the affordable colour.
            _priceLabel.color = _marketSystem.GetMoney() >= requiredPrice ? _affordableColor : _notAffordableColor;
        }

        public void ShowAsNormal()
        {
            if (_normalArea != null) _normalArea.SetActive(true);
            if (_maxReachedArea != null) _maxReachedArea.SetActive(false);
        }

        public void ShowAsMaxReached()
        {
            if (_normalArea != null) _normalArea.SetActive(false);
            if (_maxReachedArea != null) _maxReachedArea.SetActive(true);
        }
    }
}
