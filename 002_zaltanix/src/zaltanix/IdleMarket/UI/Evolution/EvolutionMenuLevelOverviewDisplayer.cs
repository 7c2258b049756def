/*
 * Shows one evolution level in detail: its localized name and description, portrait, profit
 * multiplier, an old/current/next tag, and for the following level an evolve button with a price.
 * ShowInternal displays the model's own level, while ShowLevel can be called for any level and
 * compares it with model.evolution to pick the state. The price button is refreshed after each
 * ShowLevel and again on every SecondElapsedEvent from the message bus, so its state keeps up with
 * money over time. Evolve clicks are re-raised through OnEvolveButtonClicked.
 */
using zaltanix.coreserver.controllers;
using zaltanix.ui;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Widgets;
using Zaltanix.Messaging;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Evolution
{
    public class EvolutionMenuLevelOverviewDisplayer: DisplayerBase<MarketModel>
    {   
        
        [SerializeField]
        private TextLocalize _nameLabel;
        [SerializeField]
        private TextLocalize _descriptionLabel;
        [SerializeField]
        private Image _portrait;
        [SerializeField]
        private GameObject _oldTag;
        [SerializeField]
        private GameObject _currentTag;
        [SerializeField]
        private GameObject _nextTag;
        [SerializeField]
        private TextMeshProUGUI _profitMultiplier;

        [SerializeField]
        private MarketButton _evolveButton;
        [SerializeField]
        private ButtonPriceReactive _priceButton;

        [SerializeField]
        private GameObject _currentBottomArea;
        [SerializeField]
        private GameObject _oldBottomArea;
        [Inject]
        protected IAssetProvider AssetProvider { get; private set; }
        [Inject]
        protected MarketSystem MarketSystem { get; private set; }
        [Inject]
        protected IMessageBus MessageBus { get; private set; }
        /// <summary>
        /// Raised without the level, so listeners must track which level they asked to show.
        /// </summary>
        [HideInInspector]
        public Button.ButtonClickedEvent OnEvolveButtonClicked;
        
        
        protected override void ShowInternal(MarketModel element)
        {
            ShowLevel(element.evolution);
        }

        /// <summary>
        /// UnSubscribeToEventsInternal removes the same method groups, so each subscribe needs that
        /// matching call or handlers pile up on the button and the bus.
        /// </summary>
        protected override void SubscribeToEventsInternal()
        {
            _evolveButton.onClick.AddListener(OnEvolveButtonClickedEvent);
            MessageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
        }
        protected override void UnSubscribeToEventsInternal()
        {
            _evolveButton.onClick.RemoveListener(OnEvolveButtonClickedEvent);
            MessageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
        }
        
        private void OnSecondElapsedEvent(IMessageBusEvent eventData)
        {
            Refresh();
        }
        
        public  void ShowLevel(int level)
        {
            // Keys follow TITLE_n and DESCRIPTION_n, the same keys EvolutionWidget reads; Localize
            // is called after setting them so the labels update.
            _nameLabel.key = CreateNameKey(level);
            _descriptionLabel.key = CreateDescriptionKey(level);
            _nameLabel.Localize();
            _descriptionLabel.Localize();
            _portrait.sprite = AssetProvider.ProvideResourceByName<Sprite>(CreateIconName(level));
            
            double multiplier = MarketSystem.GetEvolutionMultiplier(level);
            // N0 rounds to a whole number with the culture's group separators, so 1500 shows as
            // x1,500 in an English culture.
            _profitMultiplier.text = "x" + multiplier.ToString("N0");
            
            // Exactly one tag and at most one bottom area end up active: below the current level
            // is old, equal is current, above is next.
            if (level < model.evolution)
            {
                _oldTag.SetActive(true);
                _currentTag.SetActive(false);
                _nextTag.SetActive(false);

                _oldBottomArea.SetActive(true);
                _currentBottomArea.SetActive(false);
                _evolveButton.gameObject.SetActive(false);
            }
            else if (level == model.evolution)
            {
                _oldTag.SetActive(false);
                _currentTag.SetActive(true);
                _nextTag.SetActive(false);

                _oldBottomArea.SetActive(false);
                _currentBottomArea.SetActive(true);
                _evolveButton.gameObject.SetActive(false);
            }
            else if (level > model.evolution)
            {
                _oldTag.SetActive(false);
                _currentTag.SetActive(false);
                _nextTag.SetActive(true);
                
                _oldBottomArea.SetActive(false);
                _currentBottomArea.SetActive(false);
                // Levels further ahead show the next tag with the evolve button hidden, though
                // their cost is still pushed to the price button.
                bool isNextLevel = level == model.evolution+1;
                _evolveButton.gameObject.SetActive(isNextLevel);
                _priceButton.requiredPrice = MarketSystem.GetEvolutionCost(level);
            }
            Refresh();
        }
        
        /// <summary>
        /// Only the price button is updated, so tags and labels change only through ShowLevel.
        /// </summary>
        public override void Refresh()
        {
            _priceButton.Refresh();
        }
        
        private string CreateNameKey(int evolutionLevel)
        {
            return string.Format("TITLE_{0}",evolutionLevel);
        }

        private string CreateDescriptionKey(int evolutionLevel)
        {
            return string.Format("DESCRIPTION_{0}", evolutionLevel);
        }
        
        private string CreateIconName(int evolutionLevel)
        {
            return string.Format("evolution_icon_big_{0}",evolutionLevel);
        }

        private void OnEvolveButtonClickedEvent()
        {
            OnEvolveButtonClicked?.Invoke();
        }

    }
}
