/*
 * Renders one research entry of the office manager as a row with a level, a progress bar, a bonus,
 * a localized title and description, an icon and an upgrade price button. ShowInternal picks the
 * unlocked or locked layout from the generator's level, and the closing Refresh updates the price
 * label. The RefreshLevel, RefreshProgress and RefreshBonus helpers each hide their widget when
 * the value is zero. Clicks are wired by the subscribe hooks: they level up the research, redraw
 * the row and raise OnPurchased. The parking subclass overrides ShowInternal and the click handler
 * but keeps these fields and helpers.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Sliders;
using Zaltanix.IdleMarket.UI.Widgets;
using Zaltanix.IdleMarket.Utils;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    public class OfficeManagerResearchDisplayer : DisplayerBase<GeneratorModel>
    {
        /// <summary>
        /// Filled by Zenject and used to load the research and bonus icon sprites by resource name.
        /// </summary>
        [Inject]
        protected IAssetProvider AssetProvider { get; private set; }

        /// <summary>
        /// Injected market system that performs the level-up when the upgrade button is clicked.
        /// </summary>
        [Inject]
        protected MarketSystem MarketSystem { get; private set; }

        /// <summary>
        /// Localization key for the bonus text; the localized result is passed to string.Format
        /// with the bonus as {0}.
        /// </summary>
        [Header("Parameters")]
        [SerializeField] protected string _bonusFormatKey = "GENERIC_BONUS_FORMAT";

        [SerializeField] protected GameObject _levelArea;

        [SerializeField] protected TextMeshProUGUI _levelLabel;

        [SerializeField] protected zaltanix.ui.TextLocalize _titleLabel;

        [SerializeField] protected zaltanix.ui.TextLocalize _descriptionLabel;

        [SerializeField] protected Image _icon;

        [SerializeField] protected MarketButton _upgradeButton;

        [SerializeField] protected ButtonPriceReactive _priceLabel;

        [SerializeField] protected MarketSlider _progressSlider;

        [SerializeField] protected Image _bonusIcon;

        [SerializeField] protected TextMeshProUGUI _bonusValue;

        /// <summary>
        /// Preferred heights written to this object's LayoutElement for unlocked and locked rows,
        /// when such a component exists.
        /// </summary>
        [SerializeField] protected float _unlockedlSize;

        [SerializeField] protected float _lockedSize;

        /// <summary>
        /// Colors written to the TextMeshProUGUI components on the title and description label
        /// objects; which pair is used depends on the lock state.
        /// </summary>
        [SerializeField] protected Color _titleUnlockedColor;

        [SerializeField] protected Color _titleLockedColor;

        [SerializeField] protected Color _descriptionUnlockedColor;

        [SerializeField] protected Color _descriptionLockedColor;

        /// <summary>
        /// Invoked at the end of the base click handler, after the row has been redrawn.
        /// </summary>
        public UnityEngine.Events.UnityEvent OnPurchased;

        protected override void ShowInternal(GeneratorModel element)
        {
            // A null model hides the whole row instead of drawing an empty one, and every later
            // line relies on a non-null element.
            if(element == null)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);

            var layoutElement = GetComponent<LayoutElement>();
            string format = Language.Get(_bonusFormatKey, "RESEARCHES");

            // A generator level of zero selects the locked layout, whose description uses
            // ResearchMissingBuildingKey instead of the normal description key.
            if(element.level > 0)
            {
                if(layoutElement != null)
                {
                    layoutElement.preferredHeight = _unlockedlSize;
                }

                RefreshLevel(element.researchLevel);
                RefreshProgress(element.researchLevel, element.MaxResearchLevel);
                RefreshBonus(element.CurrentResearchLevelBonus, format, element.ResearchBonusIconName);

                _titleLabel.key = element.ResearchNameKey;
                _descriptionLabel.key = element.ResearchDescriptionKey;
                _titleLabel.Localize();
                _descriptionLabel.Localize();

                _icon.sprite = AssetProvider.ProvideResourceByName<Sprite>(element.ResearchIconName);

                _upgradeButton.interactable = true;

                // At the cap only the max-reached look is applied, and requiredPrice keeps
                // whatever value it had before.
                if(element.CanLevelUpResearch)
                {
                    ShowUpgradeButton();
                    _priceLabel.ShowAsNormal();
                    _priceLabel.requiredPrice = element.NextLevelResearchCost;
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
                RefreshLevel(0);
                RefreshProgress(0, element.MaxResearchLevel);
                // A zero bonus hides both the value and the icon, so the plain "{0}" format and
                // the empty icon name never show.
                RefreshBonus(0, "{0}", string.Empty);

                if(layoutElement != null)
                {
                    layoutElement.preferredHeight = _lockedSize;
                }

                _titleLabel.key = element.ResearchNameKey;
                _titleLabel.Localize();

                _descriptionLabel.key = element.ResearchMissingBuildingKey;
                _descriptionLabel.Localize();

                _icon.sprite = AssetProvider.ProvideResourceByName<Sprite>(element.ResearchIconName);

                _priceLabel.requiredPrice = element.NextLevelResearchCost;

                _upgradeButton.interactable = false;

                var title = _titleLabel.GetComponent<TextMeshProUGUI>();
                var description = _descriptionLabel.GetComponent<TextMeshProUGUI>();
                title.color = _titleLockedColor;
                description.color = _descriptionLockedColor;
            }

            // Refresh touches the price label only for unlocked rows, so a locked row shows the
            // price assigned above without a refresh.
            Refresh();
        }

        protected void ShowUpgradeButton()
        {
            _priceLabel.ShowAsNormal();
        }

        protected void ShowAsMaxReached()
        {
            _priceLabel.ShowAsMaxReached();
        }

        protected void RefreshLevel(int level)
        {
            if(_levelArea != null)
            {
                // The area is hidden at level 0, but the label is still written; N0 follows the
                // current culture, so 1234 becomes "1,234" under English settings.
                _levelArea.gameObject.SetActive(level > 0);
            }

            if(_levelLabel != null)
            {
                _levelLabel.text = level.ToString("N0");
            }
        }

        protected void RefreshProgress(int level, int maxLevel)
        {
            if(_progressSlider != null)
            {
                _progressSlider.gameObject.SetActive(level > 0);
                // Gives the fraction of the cap, e.g. level 3 of 10 yields 0.3; the slider is
                // hidden at level 0.
                _progressSlider.value = (float)level / (float)maxLevel;
            }
        }

        protected void RefreshBonus(float bonus, string bonusFormat, string iconName)
        {
            if(_bonusValue != null)
            {
                _bonusValue.gameObject.SetActive(bonus > 0);
                // For example, a format of "+{0}%" with a bonus of 5 gives "+5%"; the value and
                // icon appear only for a positive bonus, but the sprite is fetched either way.
                _bonusValue.text = string.Format(bonusFormat, bonus);
            }

            if(_bonusIcon != null)
            {
                var bonusImage = AssetProvider.ProvideResourceByName<Sprite>(iconName);
                _bonusIcon.sprite = bonusImage;
                _bonusIcon.gameObject.SetActive(bonus > 0);
            }
        }

        public override void Refresh()
        {
            // Only an unlocked, non-null model gets its price label refreshed.
            if(model != null && model.level > 0)
            {
                _priceLabel.Refresh();
            }
        }

        protected override void SubscribeToEventsInternal()
        {
            // Subscribing and unsubscribing pass the same method, so the removal finds the
            // listener; because the handler is virtual, a subclass override is what actually gets
            // called.
            _upgradeButton.onClick.AddListener(OnUpgradeButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _upgradeButton.onClick.RemoveListener(OnUpgradeButtonClicked);
        }

        protected virtual void OnUpgradeButtonClicked()
        {
            // Levels up the research for this model's id, redraws the row from the updated model,
            // then notifies OnPurchased listeners.
            MarketSystem.LevelUpResearch(model.id);
            Show(model);
            OnPurchased.Invoke();
        }
    }
}
