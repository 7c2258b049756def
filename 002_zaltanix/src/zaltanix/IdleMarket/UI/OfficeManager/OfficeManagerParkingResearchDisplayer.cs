/*
 * Shows the parking entry of the office manager research list, reusing the base displayer's
 * fields, helpers and button wiring. Its price comes from the next-employee cost, and its
 * max-level look comes from CanLevelUpParking. A click levels up the parking generator, redraws
 * the row and raises OnUpgradedAction.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    public class OfficeManagerParkingResearchDisplayer : OfficeManagerResearchDisplayer
    {
        /// <summary>
        /// Raised after each parking upgrade click, once the row has been redrawn; this class never
        /// raises the base OnPurchased event.
        /// </summary>
        public System.Action OnUpgradedAction;

        /// <summary>
        /// Unlike the base version, this sets only the height, price, button state and label
        /// colors; title, description, icon, level and bonus are not touched here.
        /// </summary>
        protected override void ShowInternal(Zaltanix.IdleMarket.Generators.GeneratorModel element)
        {
            var layoutElement = GetComponent<LayoutElement>();

            if(element.level > 0)
            {
                layoutElement.preferredHeight = _unlockedlSize;

                _priceLabel.requiredPrice = element.GetCostNextEmployee();

                string format = Language.Get(_bonusFormatKey, "RESEARCHES");

                _upgradeButton.interactable = true;

                if(element.CanLevelUpParking)
                {
                    ShowUpgradeButton();
                    _priceLabel.ShowAsNormal();
                }
                else
                {
                    ShowAsMaxReached();
                }

                var title = _titleLabel.GetComponent<TextMeshProUGUI>();
                var description = _descriptionLabel.GetComponent<TextMeshProUGUI>();
                title.color = _titleUnlockedColor;
                description.color = _descriptionUnlockedColor;
            }
            else
            {
                ShowUpgradeButton();

                layoutElement.preferredHeight = _lockedSize;

                _priceLabel.requiredPrice = element.GetCostNextEmployee();

                _upgradeButton.interactable = false;

                var title = _titleLabel.GetComponent<TextMeshProUGUI>();
                var description = _descriptionLabel.GetComponent<TextMeshProUGUI>();
                title.color = _titleLockedColor;
                description.color = _descriptionLockedColor;
            }

            Refresh();
        }

        protected override void OnUpgradeButtonClicked()
        {
            // Parking levels go through the generator level-up, not LevelUpResearch; Show(model)
            // then redraws the price and max-level state before OnUpgradedAction runs.
            MarketSystem.LevelUpGenerator("PARKING", true);
            Show(model);
            OnUpgradedAction?.Invoke();
        }
    }
}
