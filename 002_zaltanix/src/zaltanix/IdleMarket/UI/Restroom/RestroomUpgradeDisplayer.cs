/*
 * Draws the restroom upgrade panel from the generator model held by DisplayerBase. Refresh sets
 * the labels, the price and whether the buy button can be pressed. A click levels the generator up
 * through MarketSystem, shows the panel again with the same model, and then notifies
 * OnUpgradedAction. The button listener is managed through the base subscribe hooks.
 */
using System;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Buttons;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Restroom
{
    /// <summary>
    /// Panel for buying the restroom's next level. Each Refresh puts it in one of three states:
    /// max level, purchasable, or not affordable.
    /// </summary>
    public class RestroomUpgradeDisplayer : DisplayerBase<GeneratorModel>
    {
        [Header("References")]
        [SerializeField] private TextMeshProUGUI _titleLabel;
        [SerializeField] private TextMeshProUGUI _descriptionLabel;
        [SerializeField] private MarketRepeatableButton _buyButton;
        [SerializeField] private ButtonPriceReactive _priceButton;

        [Inject] private MarketSystem _marketSystem;

        /// <summary>
        /// A public delegate field. It is invoked after each level-up and the redisplay; nothing
        /// runs while it is null.
        /// </summary>
        public Action OnUpgradedAction;

        protected override void ShowInternal(GeneratorModel element)
        {
        }

        public override void Refresh()
        {
            _priceButton.Refresh();

            _titleLabel.text = Language.Get("UI_UPGRADE_TOILET_TITLE", "UI");
            _descriptionLabel.text = Language.Get("UI_UPGRADE_TOILET_DESCRIPTION", "UI");

            // At or past the maximum, for example level 10 with MaxLevel 10, no price is computed
            // and the button is disabled.
            if (model.level >= model.MaxLevel)
            {
                _priceButton.ShowAsMaxReached();
                _buyButton.interactable = false;
                return;
            }

            // The price comes from the model's current level.
            var price = model.GetLevelUpPriceForLevel(model.level);
            _priceButton.ShowAsNormal();
            _priceButton.requiredPrice = price;
            // The button is enabled when the money covers the price: a price of 500 with 500 money
            // enables it, and 499 money disables it.
            _buyButton.interactable = price <= _marketSystem.GetMoney();
        }

        protected override void SubscribeToEventsInternal()
        {
            _buyButton.onClick.AddListener(OnUpgradeButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _buyButton.onClick.RemoveListener(OnUpgradeButtonClicked);
        }

        private void OnUpgradeButtonClicked()
        {
            _marketSystem.LevelUpGenerator(model.id);
            // The panel is shown again with the same model right after the level-up, before
            // listeners are told.
            Show(model);

            OnUpgradedAction?.Invoke();
        }
    }
}
