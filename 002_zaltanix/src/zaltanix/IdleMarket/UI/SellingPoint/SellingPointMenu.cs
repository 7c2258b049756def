/*
 * Shows one shop's screen from a generator model. SetGenerator stores the model for a zone and
 * must run before the menu is shown, because Refresh reads Model without a null check. Refresh
 * fills the name, level, price and button state, then passes the model to the three displayers.
 * Refresh runs again after a level-up, after a purchase in the hire or queue displayer, and every
 * server second while the menu is visible. The displayers are initialized once. The button,
 * displayer and bus subscriptions are added and removed through the base menu's subscribe hooks.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.Messaging;
using Zenject;

namespace Zaltanix.IdleMarket.UI.SellingPoint
{
    /// <summary>
    /// The screen of one shop, opened by tapping it: its level with the level-up button, and the
    /// hire, queue and product panels, all fed from the shop's generator model.
    /// </summary>
    public class SellingPointMenu : MarketMenu
    {
        [Inject] private MarketSystem _marketSystem;

        [SerializeField] private CanvasGroup _title;
        [SerializeField] private CanvasGroup _header;
        [SerializeField] private TextMeshProUGUI _nameLabel;
        [SerializeField] private TextMeshProUGUI _levelLabel;
        [SerializeField] private MarketRepeatableButton _levelUpButton;
        [SerializeField] private ButtonPriceReactive _levelUpPrice;

        [SerializeField] private SellingPointHireEmployeesDisplayer _hireDisplayer;
        [SerializeField] private SellingPointUpgradeQueueDisplayer _queueDisplayer;
        [SerializeField] private SellingPointProductListDisplayer _productsDisplayer;

        /// <summary>
        /// Null until SetGenerator is first called. After that it keeps the last zone's model.
        /// </summary>
        public GeneratorModel Model { get; private set; }

        protected override void InitializeInternal()
        {
            _hireDisplayer.Initialize();
            _queueDisplayer.Initialize();
            _productsDisplayer.Initialize();
        }

        public void SetGenerator(string zone)
        {
            Model = _marketSystem.GetGeneratorModel(zone);
        }

        protected override void Refresh()
        {
            _nameLabel.text = Language.Get(Model.NameKey, "SHOPS");
            // Level 3 of 25 shows as "3/25".
            _levelLabel.text = Model.level + "/" + Model.MaxLevel;

            // At the maximum level no price is computed and the button is disabled.
            if (Model.level >= Model.MaxLevel)
            {
                _levelUpPrice.ShowAsMaxReached();
                _levelUpButton.interactable = false;
            }
            else
            {
                _levelUpPrice.ShowAsNormal();
                _levelUpPrice.requiredPrice = Model.GetLevelUpPriceForLevel(Model.level);
                // The button is enabled when the money covers the price: a price of 1200 with 1000
                // money leaves it disabled.
                _levelUpButton.interactable = _levelUpPrice.requiredPrice <= _marketSystem.GetMoney();
            }
            // The price widget is refreshed in both branches, after its state and price have been
            // set.
            _levelUpPrice.Refresh();

            // The displayers receive the model on every Refresh, the per-second ticks included.
            _hireDisplayer.Show(Model);
            _queueDisplayer.Show(Model);
            _productsDisplayer.Show(Model);
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
        {
            // The title fades in first and the header starts half the duration later, at 0.1 s
            // when the duration is 0.2 s.
            return UIAnimations.ShowMenu(_title, new[] { _header }, duration);
        }

        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
        {
            return UIAnimations.HideMenu(_title, new[] { _header }, duration);
        }

        protected override void SubscribeToEventsInternal()
        {
            _levelUpButton.onClick.AddListener(OnLevelUpButtonClicked);
            // Purchases in the hire and queue displayers redraw the whole menu. No such handler is
            // added for the products displayer.
            _hireDisplayer.onPurchased += Refresh;
            _queueDisplayer.onPurchased += Refresh;
            MessageBus.Subscribe<zaltanix.coreserver.controllers.ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _levelUpButton.onClick.RemoveListener(OnLevelUpButtonClicked);
            _hireDisplayer.onPurchased -= Refresh;
            _queueDisplayer.onPurchased -= Refresh;
            MessageBus.UnSubscribe<zaltanix.coreserver.controllers.ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
        }

        private void OnLevelUpButtonClicked()
        {
            // The menu is refreshed at once, so the level label and the price change without
            // waiting for the next tick.
            _marketSystem.LevelUpGenerator(Model.id);
            Refresh();
        }

        /// <summary>
        /// The buy states follow the money every server second while the menu is on screen.
        /// </summary>
        private void OnSecondElapsedEvent(IMessageBusEvent eventData)
        {
            if (IsVisible)
                Refresh();
        }
    }
}
