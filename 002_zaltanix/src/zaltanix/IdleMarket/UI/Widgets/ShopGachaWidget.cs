/*
 * Shop tile for a gacha offer. SetGacha keeps the UDataShop entry, and Refresh redraws the title
 * from its tag and the price from its goodsCount. It also switches the label color and button
 * sprite depending on whether the price can be paid. Refresh reads the stored entry again each
 * time, so it can be called later to redraw.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Market;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TMPro;
using UTools;
using Zaltanix.IdleMarket.UI.Buttons;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class ShopGachaWidget : MonoBehaviour
    {
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private IColorLibrary _colorLibrary;
        [Inject] private UserController _userController;
        
        [SerializeField] private TextMeshProUGUI _titleLabel;
        [SerializeField] private TextMeshProUGUI _priceLabel;
        [SerializeField] private Image _buttonBackground;

        private zaltanix.corebase.GachaSpinStaticModel _gachaSpin;
        private UDataShop _dataShop;
        
        public void SetGacha(UDataShop uDataShop)
        {
            _dataShop = uDataShop;
            Refresh();
        }

        public void Refresh()
        {
            if (_dataShop != null)
            {
                // tag feeds the UI_GACHA_TITLE_ key. Nothing is drawn until SetGacha supplies an
                // entry.
                SetData(_dataShop.tag, _dataShop.goodsCount);
            }
        }
        
        private void SetData(int tier, int priceAmount)
        {
            SetButtonPrice(priceAmount);
            _titleLabel.text = Language.Get($"UI_GACHA_TITLE_{tier}", "UI");
        }

        private void SetButtonPrice(int amount)
        {
            _priceLabel.text = amount.ToDotSeparated();

            // When DataManager.GetCount(1) is at least the price, the label gets the premium color
            // on the yellow button. Otherwise the label is white on the grey button.
            if (DataManager.GetCount(1) >= amount) 
            {
                _priceLabel.color = _colorLibrary.GetAssociatedColor("PriceLabelPremium");
                
                Sprite s = _assetProvider.ProvideResourceByName<Sprite>("button_yellow");
                _buttonBackground.sprite = s;
            } 
            else
            {
                _priceLabel.color = Color.white;
                
                Sprite s = _assetProvider.ProvideResourceByName<Sprite>("button_grey");
                _buttonBackground.sprite = s;
            }
            
        }
    }
}
