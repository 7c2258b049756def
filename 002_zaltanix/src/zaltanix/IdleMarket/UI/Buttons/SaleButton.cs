/*
 * Displays a timed sale: SetSale stores the dynamic and static sale models, then picks an icon
 * sprite from the offer color and writes the remaining time. RefreshTimer does not reschedule
 * itself, so an outside caller must invoke it to keep the label current. Both refresh paths return
 * early until a sale has been set.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.coreserver.controllers;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Buttons
{
    public class SaleButton : MarketButton
    {
        [Inject] private UISystem _uiSystem;
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private ServerTimeController _serverTimeController;

        [SerializeField] private Image _icon;
        [SerializeField] private TextMeshProUGUI _timeLeftLabel;

        private SaleDynamicModel _saleModel;
        private Sales.SaleInfoStaticModel _saleInfoModel;

        public void SetSale(SaleDynamicModel sale, Sales.SaleInfoStaticModel infoSale)
        {
            _saleModel = sale;
            _saleInfoModel = infoSale;
            RefreshData();
        }

        private void RefreshData()
        {
            if (_saleModel == null || _saleInfoModel == null)
                return;
            
            if (_icon != null)
            {
                // The sprite is loaded by name, e.g. popup_color red gives icon_offer_red.
                _icon.sprite = _assetProvider.ProvideResourceByName<Sprite>($"icon_offer_{_saleInfoModel.popup_color}");
            }
            
            RefreshTimer();
        }

        public void RefreshTimer()
        {
            if (_saleModel == null)
                return;
            
            // Remaining time is the end stamp minus the server timestamp, e.g. 1000 - 940 = 60.
            var seconds = _saleModel.end_time - _serverTimeController.GetServerTimestamp();
            if (seconds <= 0)
            {
                // Expiry hides the button but does not return, so the label below is still
                // written.
                gameObject.SetActive(false);
            }
            
            if (_timeLeftLabel != null)
            {
                _timeLeftLabel.text = seconds.ToDate().ToLongTimeString();
            }
        }
    }
}
