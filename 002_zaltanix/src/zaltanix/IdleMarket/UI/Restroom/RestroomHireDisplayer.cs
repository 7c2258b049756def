/*
 * Controls the restroom hire widget. Refresh compares the next employee cost with the player's
 * money and checks the model's level requirement. It then puts the title, description, colors, buy
 * button and price button into one of four states. Clicking buy asks the market system to add an
 * employee, redraws the widget, and raises onPurchased so the owning menu can update its other
 * panels. ShowInternal is empty, so the state is set by Refresh, which the menu calls on each
 * elapsed second.
 */
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Widgets;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Restroom
{
    public class RestroomHireDisplayer : DisplayerBase<GeneratorModel>
    {
        [Header("References")]
        [SerializeField] private TextMeshProUGUI _titleLabel;
        [SerializeField] private TextMeshProUGUI _descriptionLabel;
        [SerializeField] private MarketRepeatableButton _buyButton;
        [SerializeField] private ButtonPriceReactive _priceButton;
        
        [Header("Parameters")]
        [SerializeField] private Color _normalColor;
        [SerializeField] private Color _normalSubtitleColor;
        [SerializeField] private Color _lockedColor;
        
        [Inject] private MarketSystem _marketSystem;

        /// <summary>
        /// Raised after a hire completes and the widget has been redrawn.
        /// </summary>
        public System.Action onPurchased;
        
        #region DISPLAYER 
        protected override void ShowInternal(GeneratorModel element)
        {
        }
        public override void Refresh()
        {
            _priceButton.Refresh();

            var canAfford = model.GetCostNextEmployee() <= _marketSystem.GetMoney();
            var hasLevel = model.HasLevelToBuyEmployee;
            
            // Full staff is checked first and wins over every other condition, and it needs exact
            // equality. Otherwise, level and money both met gives purchasable, a missing level
            // gives locked even when affordable, and level met without money gives
            // non-purchasable. For example, 3 of 5 staff with the level met, a cost of 100 and
            // money of 80 gives non-purchasable.
            if(model.TotalEmployees == model.MaxEmployees)
            {
                ShowAsMaxLevelReached();
            }
            else
            {
                if (hasLevel && canAfford)
                {
                    ShowAsPurchasable();
                    return;
                }

                if(!hasLevel)
                {
                    ShowAsLockedByLevel();
                    return;
                }

                ShowAsNonPurchasable();            
            }
        }

        public void ShowAsMaxLevelReached()
        {
            _titleLabel.color = _normalColor;
            _descriptionLabel.color = _normalSubtitleColor;

            _titleLabel.text = Language.Get("HIRE_TOILET_TITLE", "UI");
            _descriptionLabel.text = Language.Get("HIRE_TOILET_DESCRIPTION", "UI");

            _buyButton.interactable = false;
            // The price button shows its maximum state instead of a price.
            _priceButton.ShowAsMaxReached();
        }

        public void ShowAsPurchasable()
        {
            _titleLabel.color = _normalColor;
            _descriptionLabel.color = _normalSubtitleColor;

            _titleLabel.text = Language.Get("HIRE_TOILET_TITLE", "UI");
            _descriptionLabel.text = Language.Get("HIRE_TOILET_DESCRIPTION", "UI");
            
            _buyButton.interactable = true;

            _priceButton.ShowAsNormal();
            _priceButton.requiredPrice = model.GetCostNextEmployee();
        }

        public void ShowAsLockedByLevel()
        {
            _titleLabel.color = _lockedColor;
            _descriptionLabel.color = _lockedColor;

            _titleLabel.text = Language.Get("HIRE_TOILET_TITLE", "UI");
            
            // The template's first two format slots receive the required level and the localized
            // shop name from the SHOPS table.
            var textDescription =  Language.Get("UI_CAPACITY_UPGRADE_TOILET_LEVEL_REQUERIMENT", "UI");
            var currentResourceLevel =  model.NextCapacityUpgradeRequiredLevel;
            var networkName = Language.Get(model.NameKey,"SHOPS");
            textDescription = string.Format(textDescription,currentResourceLevel,networkName);
            _descriptionLabel.text = textDescription;

            // The cost is still shown while locked, but the buy button stays disabled.
            _priceButton.ShowAsNormal();
            _priceButton.requiredPrice = model.GetCostNextEmployee();

            _buyButton.interactable = false;
        }

        public void ShowAsNonPurchasable()
        {
            _titleLabel.color = _normalColor;
            _descriptionLabel.color = _normalSubtitleColor;

            _titleLabel.text = Language.Get("HIRE_TOILET_TITLE", "UI");
            _descriptionLabel.text = Language.Get("HIRE_TOILET_DESCRIPTION", "UI");

            _buyButton.interactable = false;

            _priceButton.ShowAsNormal();
            _priceButton.requiredPrice = model.GetCostNextEmployee();
        }
        
        #endregion

        #region DISPLAYERBASE

        protected override void SubscribeToEventsInternal()
        {
            _buyButton.onClick.AddListener(OnHireButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _buyButton.onClick.RemoveListener(OnHireButtonClicked);
        }
        #endregion

        private void OnHireButtonClicked()
        {
            // The purchase runs before Show so the redraw reflects the new employee count, and
            // onPurchased fires last.
            _marketSystem.BuyEmployeeToGenerator(model.id);
            Show(model);

            onPurchased?.Invoke();
        }
    }


}
