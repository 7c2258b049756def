/*
 * Drives the hire-employee panel of a selling point from a GeneratorModel. ShowInternal fills the
 * description with the cabin capacity of the generator's view and caches the buy button's label
 * and amount texts. Refresh then picks one of four display states from the model and the player's
 * money. Each state sets the title and description text and colors, whether the buy button is
 * interactable, and the price button's mode. Clicking the buy button asks MarketSystem to hire an
 * employee, passes the same model to Show again, and then raises onPurchased.
 */
using System;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.SellingPoint
{
    public class SellingPointHireEmployeesDisplayer : DisplayerBase<GeneratorModel>
    {
        [SerializeField, Header("References")]
        private TextMeshProUGUI _titleLabel = null;
        [SerializeField]
        private TextMeshProUGUI _descriptionLabel = null;
        [SerializeField]
        private MarketRepeatableButton _buyButton = null;
        [SerializeField]
        private ButtonPriceReactive _priceButton = null;

        /// <summary>
        /// Colors for the title and description; the level-locked state uses _lockedColor for both.
        /// </summary>
        [SerializeField, Header("Parameters")]
        private Color           _normalColor;
        [SerializeField]
        private Color           _normalSubtitleColor;
        [SerializeField]
        private Color           _lockedColor;

        [Inject]
        private MarketSystem    _marketSystem       = null;

        /// <summary>
        /// Raised on a hire click, after the purchase and the call to Show have run.
        /// </summary>
        public Action onPurchased;

        /// <summary>
        /// Found by child path in ShowInternal and null until then; EnableText and DisableText skip
        /// them while they are null.
        /// </summary>
        private TextMeshProUGUI labelText       = null;
        private TextMeshProUGUI amountText      = null;
        /// <summary>
        /// Applied to the cached button texts by EnableText; DisableText applies hideColor.
        /// </summary>
        private Color showColor = new Color(0.21176471f, 0.42352942f, 0.101960786f, 1);
        private Color hideColor = new Color(0.29411766f, 0.29411766f, 0.29411766f, 1);

        protected override void ShowInternal(GeneratorModel element)
        {
            GeneratorViewBase spVisual = _marketSystem.FindView(element.templateId);
            // The capacity of cabin index 0 of the generator's view becomes the number in the
            // HIRE_DESCRIPTION format string.
            int occupiedSpace = spVisual.GetCabinCapacity(0);
            _descriptionLabel.text = string.Format(Language.Get("HIRE_DESCRIPTION", "UI"), occupiedSpace);
            if (_buyButton != null)
            {
                labelText = _buyButton.transform.Find("NormalArea/Label").GetComponent<TextMeshProUGUI>();
                amountText = _buyButton.transform.Find("NormalArea/Amount/AmountLabel").GetComponent<TextMeshProUGUI>();
            }
        }

        public override void Refresh()
        {
            _priceButton.Refresh();

            // Equal counts as affordable, so a cost of 100 with 100 money gives true.
            bool canBuy = model.GetCostNextEmployee() <= _marketSystem.GetMoney();

            // Current state
            bool hasLevelToBuyEmployee = model.HasLevelToBuyEmployee;
            // This is checked first below, so a full roster shows as max reached even without the
            // level or the money, for example with 3 bought of 3 buyable.
            bool hasReachedMaxEmployees = model.employeesBought >= model.MaxBuyableEmployees;

            // Show
            if (hasReachedMaxEmployees)
            {
                ShowAsMaxLevelReached();
            }
            else if (hasLevelToBuyEmployee && canBuy)
            {
                ShowAsPurchasable();
            }
            else if (!hasLevelToBuyEmployee)
            {
                // The level lock outranks money: without the level, this state shows whatever
                // canBuy is.
                ShowAsLockedByLevel();
            }
            else
            {
                // The remaining case is that the level is reached but the money is short.
                ShowAsNonPurchasable();
            }
        }

        public void ShowAsMaxLevelReached()
        {
            _titleLabel.color = _normalColor;
            _descriptionLabel.color = _normalSubtitleColor;

            _titleLabel.text = Language.Get("HIRE_TITLE", "UI");            
            GeneratorViewBase spVisual = _marketSystem.FindView(model.templateId);
            int occupiedSpace = spVisual.GetCabinCapacity(0);
            _descriptionLabel.text = string.Format(Language.Get("HIRE_DESCRIPTION", "UI"), occupiedSpace);

            // The button is disabled and its texts greyed, and the price button switches to its
            // max-reached mode instead of a normal price.
            _buyButton.interactable = false;
            DisableText();

            _priceButton.ShowAsMaxReached();
        }

        public void ShowAsPurchasable()
        {
            _titleLabel.color = _normalColor;
            _descriptionLabel.color = _normalSubtitleColor;

            _titleLabel.text = Language.Get("HIRE_TITLE", "UI");            
            GeneratorViewBase spVisual = _marketSystem.FindView(model.templateId);
            int occupiedSpace = spVisual.GetCabinCapacity(0);
            _descriptionLabel.text = string.Format(Language.Get("HIRE_DESCRIPTION", "UI"), occupiedSpace);

            _buyButton.interactable = true;
            EnableText();
            _priceButton.ShowAsNormal();

            // The price is assigned after ShowAsNormal, as in the other two priced states.
            _priceButton.requiredPrice = model.GetCostNextEmployee();
        }

        public void ShowAsLockedByLevel()
        {
            _titleLabel.color = _lockedColor;
            _descriptionLabel.color = _lockedColor;

            _titleLabel.text = Language.Get("HIRE_TITLE", "UI");            
            // The format string receives the next capacity-upgrade level and then the localized
            // generator name.
            string text = Language.Get("UI_CAPACITY_UPGRADE_LEVEL_REQUERIMENT", "UI");
            int nextCapacityUpdateRequiredLevel = model.NextCapacityUpgradeRequiredLevel;
            string gernatorName = Language.Get(model.NameKey, "SHOPS");
            text = string.Format(text, nextCapacityUpdateRequiredLevel, gernatorName);
            _descriptionLabel.text = text;

            _priceButton.ShowAsNormal();
            _priceButton.requiredPrice = model.GetCostNextEmployee();
            _buyButton.interactable = false;
            DisableText();
        }

        public void ShowAsNonPurchasable()
        {
            _titleLabel.color = _normalColor;
            _descriptionLabel.color = _normalSubtitleColor;
            _titleLabel.text = Language.Get("HIRE_TITLE", "UI");            
            GeneratorViewBase spVisual = _marketSystem.FindView(model.templateId);
            int occupiedSpace = spVisual.GetCabinCapacity(0);
            _descriptionLabel.text = string.Format(Language.Get("HIRE_DESCRIPTION", "UI"), occupiedSpace);

            _buyButton.interactable = false;
            DisableText();

            _priceButton.ShowAsNormal();
            _priceButton.requiredPrice = model.GetCostNextEmployee();
        }

        protected override void SubscribeToEventsInternal()
        {
            _buyButton.onClick.AddListener(OnHireButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            // Removes the same method added in SubscribeToEventsInternal, so the listener does not
            // pile up across subscribe cycles.
            _buyButton.onClick.RemoveListener(OnHireButtonClicked);
        }

        private void OnHireButtonClicked()
        {
            // The purchase runs before Show, so the redraw comes after the hire, and listeners are
            // notified last.
            _marketSystem.BuyEmployeeToGenerator(model.id);
            Show(model);
            onPurchased?.Invoke();
        }

        private void EnableText()
        {
            // Unity's bool conversion skips a text that is null or destroyed.
            if (labelText)
            {
                labelText.color = showColor;
            }

            if (amountText)
            {
                amountText.color = showColor;
            }
        }

        private void DisableText()
        {
            if (labelText)
            {
                labelText.color = hideColor;
            }

            if (amountText)
            {
                amountText.color = hideColor;
            }
        }
    }
}
