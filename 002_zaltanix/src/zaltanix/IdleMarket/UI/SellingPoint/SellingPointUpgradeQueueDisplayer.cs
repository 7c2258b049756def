/*
 * Controls the selling point's queue upgrade widget. Refresh compares the model's research level
 * with its maximum and checks the level requirement. It also compares the next research cost with
 * the player's money. It then puts the labels, colors, buy button and price button into one of
 * four states. Clicking buy levels up the model's research through the market system, redraws the
 * widget, and raises onPurchased. ShowInternal is empty, so the visible state comes from Refresh.
 */
using System;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Widgets;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI.SellingPoint
{
    public class SellingPointUpgradeQueueDisplayer : DisplayerBase<GeneratorModel>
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
        /// Raised after the research level-up and the redraw.
        /// </summary>
        public Action onPurchased;

        #region DISPLAYER 
        protected override void ShowInternal(GeneratorModel element)
        {
        }
        public override void Refresh()
        {
            _priceButton.Refresh();

            // Uses >=, so a research level at or past the maximum counts as maxed; for example, 10
            // of 10 shows the max state whatever the money.
            var isMaxLevel = model.researchLevel >= model.MaxResearchLevel;
            var hasSellingPointLevelLevel = model.HasLevelToUpgradeQueue;
            var canAfford = model.NextLevelResearchCost <= _marketSystem.GetMoney();

            if (isMaxLevel)
            {
                ShowAsMaxLevelReached();
            }
            else
            {
                // Below the maximum, level and money both met gives purchasable, and a missing
                // level gives locked even when affordable. The remaining case, with the level met
                // and the money short, gives non-purchasable.
                if (hasSellingPointLevelLevel && canAfford)
                {
                    ShowAsPurchasable();
                    return;
                }

                if(!hasSellingPointLevelLevel)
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

            _titleLabel.text = Language.Get("UI_UPGRADE_QUEUE_TITLE", "UI");
            var extraQueue = model.NextLevelRideExtraQueue;
            // The description template's first slot receives the extra queue from the next
            // research level, and it is shown even in the max state.
            _descriptionLabel.text = string.Format(Language.Get("UI_UPGRADE_QUEUE_DESCRIPTION", "UI"), extraQueue);

            // Replaces the price with the maximum-reached look.
            _priceButton.ShowAsMaxReached();

            _buyButton.interactable = false;
        }

        public void ShowAsPurchasable()
        {
            _titleLabel.color = _normalColor;
            _descriptionLabel.color = _normalSubtitleColor;

            _titleLabel.text = Language.Get("UI_UPGRADE_QUEUE_TITLE", "UI");
            var extraQueue = model.NextLevelRideExtraQueue;
            _descriptionLabel.text = string.Format(Language.Get("UI_UPGRADE_QUEUE_DESCRIPTION", "UI"), extraQueue);

            _priceButton.ShowAsNormal();
            _priceButton.requiredPrice = model.NextLevelResearchCost;

            _buyButton.interactable = true;
        }

        public void ShowAsLockedByLevel()
        {
            _titleLabel.color = _lockedColor;
            _descriptionLabel.color = _lockedColor;

            _titleLabel.text = Language.Get("UI_UPGRADE_QUEUE_TITLE", "UI");
            var textDescription =  Language.Get("UI_UPGRADE_QUEUE_LEVEL_REQUERIMENT", "UI");
            var currentResourceLevel =  model.NextQueueUpgradeRequiredLevel;
            var networkName = Language.Get(model.NameKey,"SHOPS");
            // Slots 0 and 1 of the requirement template get the required level and the localized
            // shop name from the SHOPS table.
            textDescription = string.Format(textDescription,currentResourceLevel,networkName);
            _descriptionLabel.text = textDescription;

            _priceButton.ShowAsNormal();
            // The next research cost is still shown while locked, and the buy button is disabled
            // below.
            _priceButton.requiredPrice = model.NextLevelResearchCost;

            _buyButton.interactable = false;
        }

        public void ShowAsNonPurchasable()
        {
            _titleLabel.color = _normalColor;
            _descriptionLabel.color = _normalSubtitleColor;

            _titleLabel.text = Language.Get("UI_UPGRADE_QUEUE_TITLE", "UI");
            var extraQueue = model.NextLevelRideExtraQueue;
            _descriptionLabel.text = string.Format(Language.Get("UI_UPGRADE_QUEUE_DESCRIPTION", "UI"), extraQueue);

            _priceButton.ShowAsNormal();
            _priceButton.requiredPrice = model.NextLevelResearchCost;

            _buyButton.interactable = false;
        }
        #endregion

        #region DISPLAYERBASE
        protected override void SubscribeToEventsInternal()
        {
            _buyButton.onClick.AddListener(OnUpgradeButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _buyButton.onClick.RemoveListener(OnUpgradeButtonClicked);
        }
        #endregion

        private void OnUpgradeButtonClicked()
        {
            // Research is levelled before Show so the redraw reads the updated model, and
            // onPurchased fires last.
            _marketSystem.LevelUpResearch(model.id);
            Show(model);

            onPurchased?.Invoke();
        }
    }
}
