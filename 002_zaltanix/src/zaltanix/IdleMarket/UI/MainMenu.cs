/*
 * Runs the main in-game menu of the idle market. Initialization records a first-session flag,
 * registers a quest-task listener and puts the booster buttons and timers into a known state.
 * While RefreshEachSecond is set, Update calls Refresh about once a second, which reads quest,
 * evolution, build, multiplier, booster, marketing and sale state from the injected systems and
 * toggles widgets to match. Booster and timer visibility is mirrored in bool fields, so each slide
 * animation plays only on a real change, and message-bus booster events push changes between
 * ticks. Most button clicks open another menu through the UI system and move one shared highlight
 * image under the clicked button.
 */
using DG.Tweening;
using Dortanor;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Zaltanix.Core.Game.Authentication;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using ExtensionMethods = Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Boosters;
using Zaltanix.Messaging;
using System;
using TMPro;
using zaltanix.coreserver.controllers;
using Zaltanix.IdleMarket.Quests;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.IdleMarket.Marketing;
using zaltanix.inapp;
using Sirenix.OdinInspector;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// Main menu screen, driven by the MarketMenu lifecycle hooks it overrides: InitializeInternal,
    /// the animated show/hide sequences and event subscription.
    /// </summary>
    public class MainMenu : MarketMenu
    {
        /// <summary>
        /// Records which quest presentation is on screen, so the ShowQuestButtonAs methods skip
        /// reloading sprites and re-showing the info widget when nothing has changed.
        /// </summary>
        public enum eQuestMode
        {
            NONE,
            COMPLETED,
            IN_PROGRESS
        }

        #region inject

        [Inject] private IAuthenticationSystem _authenticateSystem;
        [Inject] private IColorLibrary _colorLibrary;
        [Inject] protected UISystem _uiSystem;
        [Inject] private IAssetProvider _assetProvider;
        [Inject] protected GameplaySystem _gameplaySystem;
        
        /// <summary>
        /// Resolved through the binding with the "localplayer" id. RefreshSaleButton reads its
        /// Sales collection every refresh.
        /// </summary>
        [Inject(Id = "localplayer")] private MarketGameDynamicModel _gameDynamicModel;
        [Inject] private MarketGameStaticModel _gameStaticModel;
        /// <summary>
        /// Injected as a property with a private setter. It is the source of availability,
        /// renewability and remaining time for the bus, shops and checkouts boosters.
        /// </summary>
        [Inject] protected BoostersSystem BoostersSystem { get; private set; }
        [Inject] protected MarketSystem _marketSystem;

        [Inject] protected ServerTimeController _serverTimeController;

        /// <summary>
        /// Its hasTask and isTaskComplete values decide how the quest button looks.
        /// InitializeInternal registers RefreshQuestButton as its listener.
        /// </summary>
        [Inject] protected UMgrTask mgrTask;
    
        [Inject] private QuestController _questController;

        [Inject] private MarketingSystem _marketingSystem;
    
        [Inject] private SalesSystem _salesSystem;

        #endregion
        
        #region Fields
        /// <summary>
        /// Starts at NONE, so the first quest refresh always applies an icon and message.
        /// RefreshNewQuestButton sets it back to NONE to force that again.
        /// </summary>
        private eQuestMode _questMode = eQuestMode.NONE;

        #region areas
        
        /// <summary>
        /// Placed 100 units up before the show animation slides it in, and slid out by 100 on hide.
        /// </summary>
        [TabGroup("Areas")]
        [SerializeField] private CanvasGroup _prestigeArea;
        /// <summary>
        /// Placed 100 units down before the show animation slides it in, and slid out by -100 on
        /// hide.
        /// </summary>
        [SerializeField, TabGroup("Areas")] private CanvasGroup _bottomButtonsArea;
        [TabGroup("Areas"), SerializeField, DortanorInspectorLabel("双倍收益时间显示父类")] private GameObject _multiplierMarkerActive;
        [TabGroup("Notifications"), SerializeField, DortanorInspectorLabel("双倍收益X2标志")] private GameObject _multiplierMarkerInactive;
        [TabGroup("Notifications"), SerializeField, DortanorInspectorLabel("双倍收益时间显示")] private TextMeshProUGUI _multiplierTimeLeftLabel;
        /// <summary>
        /// Shown only when no video multiplier time remains, and hidden while it runs.
        /// </summary>
        [DortanorInspectorLabel("双倍收益可看提示")]
        public GameObject _videoNotification;

        #endregion

        #region notifications

        /// <summary>
        /// Its click opens the settings menu without moving the selection highlight.
        /// </summary>
        [TabGroup("Buttons")]
        [SerializeField, DortanorInspectorLabel("设置按钮")]
        private Buttons.MarketButton _settingsButton;
        #endregion

        #region alarm buttons

        /// <summary>
        /// Opens the evolution menu. Its notification dot, _evolutionNotification, follows
        /// CanEvolveMarket.
        /// </summary>
        [TabGroup("Buttons"), SerializeField, DortanorInspectorLabel("解锁星球按钮")] private Buttons.MarketButton _prestigeButton;
        [TabGroup("Buttons")]
        [SerializeField, DortanorInspectorLabel("属性按钮")] private Buttons.MarketButton _statsButton;
        /// <summary>
        /// Toggled each refresh from _marketSystem.CanEvolveMarket.
        /// </summary>
        [SerializeField, TabGroup("Notifications"), DortanorInspectorLabel("新星球可购买红点")] private GameObject _evolutionNotification;
        /// <summary>
        /// Toggled each refresh from _marketSystem.CanBuildNewShop, through RefreshStatsButton.
        /// </summary>
        [SerializeField, TabGroup("Notifications"), DortanorInspectorLabel("新活动可发布提示")] private GameObject _buildNotification;

        #endregion

        #region buttons
        [TabGroup("Buttons"), SerializeField, DortanorInspectorLabel("任务按钮")] private Buttons.MarketButton _questButton;
        [TabGroup("Notifications"), SerializeField, DortanorInspectorLabel("任务按钮图标")] private Image _questButtonIcon;
        [TabGroup("Buttons"), SerializeField, DortanorInspectorLabel("双倍收益按钮")] private Buttons.MarketButton _multiplyButton;
        [TabGroup("Buttons"), SerializeField, DortanorInspectorLabel("增益升级按钮")] private Buttons.MarketButton _toolsButton;
        [TabGroup("Buttons"), SerializeField, DortanorInspectorLabel("商店按钮")] private Buttons.MarketButton _shopButton;
        /// <summary>
        /// Its click only moves the selection highlight and writes a log line. It opens no menu.
        /// </summary>
        [SerializeField, DortanorInspectorLabel("主战舰按钮")] 
        private Buttons.MarketButton _mainShopBtn;
        [TabGroup("Buttons"), SerializeField, DortanorInspectorLabel("指挥官拥有按钮")] private Buttons.MarketButton _generalManagerOnButton;
        [TabGroup("Buttons"), SerializeField, DortanorInspectorLabel("指挥官未拥有按钮")] private Buttons.MarketButton _generalManagerOffButton;
        [TabGroup("Buttons"), SerializeField, DortanorInspectorLabel("营销按钮")] private Buttons.MarketButton _managementButton;
        /// <summary>
        /// Visible only while the stored GOLD_DOOR count is zero or less. This is rechecked each
        /// time the menu gains focus.
        /// </summary>
        [TabGroup("Buttons"), SerializeField, DortanorInspectorLabel("高级大门按钮")] private Button _qualitySealButton;
        /// <summary>
        /// Active only while RefreshSaleButton finds a sale, and then configured with that sale's
        /// dynamic and static models.
        /// </summary>
        [TabGroup("Buttons"), SerializeField] private Buttons.SaleButton _saleButton;

        [TabGroup("Notifications"), SerializeField]
        private Widgets.QuestInfoWidget _questInfoWidget;
        #endregion
        #region boosters
        [TabGroup("Areas"), SerializeField] private CanvasGroup _boostersArea;
        [TabGroup("Boosters"), SerializeField, DortanorInspectorLabel("多车飞船按钮")] private Buttons.MarketButton _busBoosterButton;
        [TabGroup("Boosters"), SerializeField, DortanorInspectorLabel("快速建筑按钮")] private Buttons.MarketButton _shopsBoosterButton;
        [TabGroup("Boosters"), SerializeField, DortanorInspectorLabel("快速检票按钮")] private Buttons.MarketButton _checkoutsBoosterButton;

        [TabGroup("Areas"), SerializeField] private CanvasGroup _boostersTimersArea;
        [TabGroup("Boosters"), SerializeField, DortanorInspectorLabel("快速建筑时间组件")] private CanvasGroup _shopsTimer;
        [TabGroup("Boosters"), SerializeField, DortanorInspectorLabel("快速建筑时间文本")] private TextMeshProUGUI _shopsTimerLabel;
        [TabGroup("Boosters"), SerializeField, DortanorInspectorLabel("快速检票时间组件")] private CanvasGroup _checkoutsTimer;
        [TabGroup("Boosters"), SerializeField, DortanorInspectorLabel("快速检票时间文本")] private TextMeshProUGUI _checkoutsTimerLabel;
        [TabGroup("Boosters"), SerializeField, DortanorInspectorLabel("发布组件")] private CanvasGroup _marketingTimer;
        [TabGroup("Boosters"), SerializeField, DortanorInspectorLabel("发布时间文本")] private TextMeshProUGUI _marketingTimerLabel;
        [TabGroup("Boosters"), SerializeField, DortanorInspectorLabel("发布内容图标")] private Image _marketingTimerImage;
        /// <summary>
        /// A single highlight image that RefeshChooseBG reparents under whichever bottom button was
        /// last clicked.
        /// </summary>
        [SerializeField, DortanorInspectorLabel("下方选定高亮框")]
        private Image _btnChooseBG;
        /// <summary>
        /// Hidden by both Initialize and InitializeInternal. Only ShowVipButton makes it visible.
        /// </summary>
        [DortanorInspectorLabel("VIP显示按钮")]
        public Button vipButton;
        #endregion

        #region assets
        /// <summary>
        /// Cached by RefreshSaleButton and handed to the sale menu on click. It is null whenever
        /// the last refresh found no sale.
        /// </summary>
        private SaleDynamicModel _currentSaleDynamicModel;
        #endregion
        #endregion

        #region Aux variables

        /// <summary>
        /// Static, so it is shared by every MainMenu instance for the rest of the run.
        /// CheckFirstSession overwrites it with the stored flag as it was before this run marked
        /// it.
        /// </summary>
        private static bool _notFirstSession = false;
        /// <summary>
        /// Key under which PlayerPrefsX stores the first-session flag.
        /// </summary>
        private const string FIRST_SESSION = "FirstSession";
        #endregion

        /// <summary>
        /// These visibility flags mirror the state the last show or hide animation left each widget
        /// in. The guarded Show and Hide methods check them so that no animation replays on every
        /// refresh.
        /// </summary>
        private bool _isBusBoosterButtonVisible;
        private bool _isShopsBoosterButtonVisible;
        private bool _isCheckoutsBoosterButtonVisible;
        private bool _isShopsBoosterTimerVisible;
        private bool _isCheckoutsBoosterTimerButtonVisible;

        /// <summary>
        /// Whether a marketing campaign had time left at the previous RefreshMarketingButton call.
        /// The timer is shown or hidden only when this changes.
        /// </summary>
        private bool boosterActive;

        private bool _isMarketingBoosterTimerButtonVisible;

        #region Public methods

        /// <summary>
        /// Rechecks the quality-seal offer each time the menu regains focus. Purchases made in
        /// another menu are then reflected without waiting for Refresh.
        /// </summary>
        public override void GetFocus()
        {
            base.GetFocus();
            SetupQualitySealOffer();
        }

        /// <summary>
        /// Seconds gathered toward the next once-per-second Refresh in Update.
        /// </summary>
        private float _timeElapsed;

        /// <summary>
        /// Subtracts one second instead of resetting to zero, so the leftover fraction carries
        /// over. For example, at 60 fps the value passes 1 after about 60 frames, say at 1.003,
        /// which leaves 0.003. The frame that refreshes adds no deltaTime.
        /// </summary>
        public void Update()
        {
            if (RefreshEachSecond)
            {
                if (_timeElapsed >= 1)
                {
                    _timeElapsed -= 1;
                    Refresh();
                }
                else
                {
                    _timeElapsed += Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// Each call re-reads all live state for the widgets. Manager buttons are not part of this
        /// pass; they are refreshed only on initialization and at the start of the show animation.
        /// </summary>
        protected override void Refresh()
        {
            RefreshQuestButton();
            RefreshEvolutionButton();
            RefreshStatsButton();
            RefreshMultiplierButton();
            RefreshBoostersButtons();
            RefreshBoostersTimers();
            RefreshMarketingButton();
            RefreshSaleButton();
        }

        /// <summary>
        /// Offers the player's first sale; without one the button stays hidden.
        /// </summary>
        private void RefreshSaleButton()
        {
            // Cleared first so that an empty Sales collection, or a GetSale result of null, leaves
            // no stale sale behind for the click handler.
            _currentSaleDynamicModel = null;
            // Takes only the first id in enumeration order and breaks. This works on the
            // collection without needing an index.
            foreach (var id in _gameDynamicModel.Sales)
            {
                _currentSaleDynamicModel = _gameDynamicModel.GetSale(id);
                break;
            }

            _saleButton.gameObject.SetActive(_currentSaleDynamicModel != null);
            if (_currentSaleDynamicModel != null)
                _saleButton.SetSale(_currentSaleDynamicModel, _gameStaticModel.GetSaleInfo(_currentSaleDynamicModel.id));
        }

        #region Boosters API

        /// <summary>
        /// Each booster follows three cases. If it can be renewed and is not active, its button is
        /// shown. If it is active, the button is left as it is. If it is neither, the button is
        /// hidden. For example, an available Bus booster has busBoosterCanRenew false and skips the
        /// else-if, so a visible button stays visible.
        /// </summary>
        private void RefreshBoostersButtons()
        {
            var busBoosterActive = BoostersSystem.IsBoosterAvailable(BoosterType.Bus);
            var shopsBoosterActive = BoostersSystem.IsBoosterAvailable(BoosterType.Shops);
            var checkoutsBoosterActive = BoostersSystem.IsBoosterAvailable(BoosterType.Checkouts);
            var busBoosterCanRenew = BoostersSystem.CanMakeBoosterAvailable(BoosterType.Bus) && !busBoosterActive;
            var shopsBoosterCanRenew = BoostersSystem.CanMakeBoosterAvailable(BoosterType.Shops) && !shopsBoosterActive;
            var checkoutsBoosterCanRenew = BoostersSystem.CanMakeBoosterAvailable(BoosterType.Checkouts) && !checkoutsBoosterActive;

            if (busBoosterCanRenew)
            {
                ShowBusBoosterButton();
            }
            else if(!busBoosterActive)
            {
                HideBusBoosterButton();
            }

            if (shopsBoosterCanRenew)
            {
                ShowShopsBoosterButton();
            }
            else if (!shopsBoosterActive)
            {
                HideShopsBoosterButton();
            }

            if (checkoutsBoosterCanRenew)
            {
                ShowCheckoutsBoosterButton();
            }
            else if (!checkoutsBoosterActive)
            {
                HideCheckoutsBoosterButton();
            }
        }

        /// <summary>
        /// Labels are written on every call, even for hidden timers. A timer is hidden here only
        /// when its remaining time is below zero, so a value of exactly 0 keeps it. Timers are
        /// shown again only by OnBoosterStarted.
        /// </summary>
        private void RefreshBoostersTimers()
        {
            var remainingShopsTime = BoostersSystem.GetRemainingTime(BoosterType.Shops);
            // Formatted from hours down to seconds.
            _shopsTimerLabel.text = remainingShopsTime.ToCronometer(ExtensionMethods.TIME_UNIT.HOURS, ExtensionMethods.TIME_UNIT.SECONDS);

            var remainingCheckoutsTime = BoostersSystem.GetRemainingTime(BoosterType.Checkouts);
            _checkoutsTimerLabel.text = remainingCheckoutsTime.ToCronometer(ExtensionMethods.TIME_UNIT.HOURS, ExtensionMethods.TIME_UNIT.SECONDS);

            if(remainingShopsTime < 0)
            {
                HideShopsBoosterTimer();
            }

            if(remainingCheckoutsTime < 0)
            {
                HideCheckoutsBoosterTimer();
            }
        }

        #endregion

        /// <summary>
        /// Switches between the owned and not-owned general manager buttons according to
        /// HasGeneralManager.
        /// </summary>
        public void RefreshManagerButtons()
        {
            var hasGrenalManager = _marketSystem.HasGeneralManager;

            _generalManagerOffButton.gameObject.SetActive(!hasGrenalManager);
            _generalManagerOnButton.gameObject.SetActive(hasGrenalManager);
        }

        public void RefreshEvolutionButton()
        {
            var isEvolutionAvailable = _marketSystem.CanEvolveMarket;
            _evolutionNotification.SetActive(isEvolutionAvailable);
        }

        public void RefreshStatsButton()
        {
            _buildNotification.SetActive(_marketSystem.CanBuildNewShop);
        }

        /// <summary>
        /// Changes no visuals itself. It resets the cached mode so that the next RefreshQuestButton
        /// reapplies the icon and the widget message, even if the task state is unchanged.
        /// </summary>
        public void RefreshNewQuestButton()
        {
            _questMode = eQuestMode.NONE;
        }

        #region Quest methods
        /// <summary>
        /// Skipped while the menu is inactive in the hierarchy, leaving _questMode untouched.
        /// ShowAnimatedInternal calls this again once its sequence ends, so a state change made
        /// while hidden is picked up. With no task, both the button and the info widget are
        /// switched off.
        /// </summary>
        public void RefreshQuestButton()
        {
            if (!gameObject.activeInHierarchy)
                return;

            if (mgrTask.hasTask)
            {
                if (mgrTask.isTaskComplete)
                {
                    ShowQuestButtonAsCompleted();
                }
                else
                {
                    ShowQuestButtonAsInProgress();
                }
            }
            else
            {
                _questButton.gameObject.SetActive(false);
                _questInfoWidget.gameObject.SetActive(false);
            }
        }
        #endregion
        #endregion

        #region Private methods
        #region extending MenuController

        /// <summary>
        /// Order matters here. The visibility flags are set to true before the refresh and hide
        /// calls, because the guarded Hide methods only animate when the flag says the widget is
        /// visible. Booster buttons whose booster can be renewed stay visible without calling
        /// MakeBoosterAvailable, since ShowXBoosterButton is skipped while its flag is already
        /// true. Active ones are left alone, and the rest are hidden. All timers, including the
        /// marketing one, start hidden.
        /// </summary>
        protected override void InitializeInternal()
        {
            base.InitializeInternal();

            CheckFirstSession();

            mgrTask.SetListener(RefreshQuestButton);

            RefreshManagerButtons();

            _isBusBoosterButtonVisible = true;
            _isShopsBoosterButtonVisible = true;
            _isCheckoutsBoosterButtonVisible = true;
            RefreshBoostersButtons();

            _isShopsBoosterTimerVisible = true;
            _isCheckoutsBoosterTimerButtonVisible = true;
            HideShopsBoosterTimer();
            HideCheckoutsBoosterTimer();

            _isMarketingBoosterTimerButtonVisible = true;
            HideMarketingBoosterTimer();

            vipButton.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Hides the VIP button on this path too. ShowVipButton is then the only thing that makes
        /// it visible.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            vipButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Refreshes the manager buttons first, so the correct one is already visible while the
        /// area fades in.
        /// </summary>
        protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
        {
            RefreshManagerButtons();

            // Tagged with the DOTween id "UI", so id-based DOTween calls can find it together with
            // the other menu sequences.
            Sequence animation = DOTween.Sequence().SetId("UI");
            var moveDistance = 100f;
            // With a notch the bottom area slides the full 100; without one it slides 100 - 50 =
            // 50.
            var safeAreaBonus = MenusBackgroundController.HasNotch ? 0 : -50;
            _bottomButtonsArea.rectTransform().anchoredPosition = new Vector2(0, -moveDistance);
            // Slides are inserted at 0.1 s and fades at 0, so each area starts fading in before it
            // starts moving.
            animation.Insert(0.1f, UIAnimations.ShowVerticalIn(_bottomButtonsArea, duration, moveDistance + safeAreaBonus));
            animation.Insert(0, UIAnimations.ShowGroupFadeIn(_bottomButtonsArea, duration));

            _prestigeArea.rectTransform().anchoredPosition = new Vector2(0, moveDistance);
            // With a notch the top area slides -100 + 0 = -100; without one it slides -100 + 100 =
            // 0 and only fades in.
            var bonus = (MenusBackgroundController.HasNotch ? 0 : 100);
            animation.Insert(0.1f,
                             UIAnimations.ShowVerticalIn(_prestigeArea, duration, -moveDistance + bonus));
            animation.Insert(0, UIAnimations.ShowGroupFadeIn(_prestigeArea, duration));

            animation.Insert(0, UIAnimations.ShowGroupFadeIn(_boostersArea, duration));
            animation.Insert(0, UIAnimations.ShowGroupFadeIn(_boostersTimersArea, duration));

            // Appended after every tween, at a point where the menu is active. At that point
            // RefreshQuestButton's activeInHierarchy check passes.
            animation.AppendCallback(RefreshQuestButton);

            return animation;
        }

        /// <summary>
        /// The first Append on the empty sequence starts at time 0, and everything else is inserted
        /// at 0. All areas therefore slide and fade out together, and the quest widget is hidden at
        /// once after they finish.
        /// </summary>
        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
        {
            Sequence animation = DOTween.Sequence().SetId("UI");
            animation.Append(UIAnimations.HideVerticalOut(_bottomButtonsArea, duration, -100));
            animation.Insert(0, UIAnimations.HideGroupFadeOut(_bottomButtonsArea, duration));

            animation.Insert(0,
                UIAnimations.HideVerticalOut(_prestigeArea, duration, 100));
            animation.Insert(0, UIAnimations.HideGroupFadeOut(_prestigeArea, duration));

            animation.Insert(0, UIAnimations.HideGroupFadeOut(_boostersArea, duration));
            animation.Insert(0, UIAnimations.HideGroupFadeOut(_boostersTimersArea, duration));

            animation.AppendCallback(() => _questInfoWidget.HideInmediatly());
            return animation;
        }

        /// <summary>
        /// Every AddListener here has a matching RemoveListener in UnSubscribeToEventsInternal.
        /// Method-group delegates to the same instance method compare equal, so the removal finds
        /// them. The general manager "on" button gets no handler.
        /// </summary>
        protected override void SubscribeToEventsInternal()
        {
            _settingsButton.onClick.AddListener(OnSettingsButtonClick);
            _prestigeButton.onClick.AddListener(OnPrestigeButtonClick);
            _multiplyButton.onClick.AddListener(OnMultiplyButtonClick);
            _toolsButton.onClick.AddListener(OnToolsButtonClick);
            _shopButton.onClick.AddListener(OnShopButtonClick);
            _questButton.onClick.AddListener(OnQuestButtonClick);
            _mainShopBtn.onClick.AddListener(OnMainShopButtonClick);
            _generalManagerOffButton.onClick.AddListener(OnGeneralManagerButtonClicked);
            _managementButton.onClick.AddListener(OnManagementButtonClicked);
            _qualitySealButton.onClick.AddListener(OnQualitySealClick);
            _statsButton.onClick.AddListener(OnStatsButtonClick);
            _saleButton.onClick.AddListener(OnSaleButtonClick);

            _busBoosterButton.onClick.AddListener(OnBusBoosterButtonClicked);
            _shopsBoosterButton.onClick.AddListener(OnShopsBoosterButtonClicked);
            _checkoutsBoosterButton.onClick.AddListener(OnCheckoutsBoosterButtonClicked);

            // The booster events let the buttons and timers react straight away instead of on the
            // next once-per-second Refresh.
            MessageBus.Subscribe<BoosterStartedEvent>(OnBoosterStarted);
            MessageBus.Subscribe<BoosterFinishedEvent>(OnBoosterFinished);
            MessageBus.Subscribe<BoosterDismissedEvent>(OnBoosterDismissed);
        }

        /// <summary>
        /// Mirrors SubscribeToEventsInternal listener for listener. A handler added there but not
        /// removed here would fire again after each resubscription.
        /// </summary>
        protected override void UnSubscribeToEventsInternal()
        {
            _settingsButton.onClick.RemoveListener(OnSettingsButtonClick);
            _prestigeButton.onClick.RemoveListener(OnPrestigeButtonClick);
            _multiplyButton.onClick.RemoveListener(OnMultiplyButtonClick);
            _toolsButton.onClick.RemoveListener(OnToolsButtonClick);
            _shopButton.onClick.RemoveListener(OnShopButtonClick);
            _questButton.onClick.RemoveListener(OnQuestButtonClick);
            _mainShopBtn.onClick.RemoveListener(OnMainShopButtonClick);
            _generalManagerOffButton.onClick.RemoveListener(OnGeneralManagerButtonClicked);
            _managementButton.onClick.RemoveListener(OnManagementButtonClicked);
            _qualitySealButton.onClick.RemoveListener(OnQualitySealClick);
            _statsButton.onClick.RemoveListener(OnStatsButtonClick);
            _saleButton.onClick.RemoveListener(OnSaleButtonClick);

            _busBoosterButton.onClick.RemoveListener(OnBusBoosterButtonClicked);
            _shopsBoosterButton.onClick.RemoveListener(OnShopsBoosterButtonClicked);
            _checkoutsBoosterButton.onClick.RemoveListener(OnCheckoutsBoosterButtonClicked);

            MessageBus.UnSubscribe<BoosterStartedEvent>(OnBoosterStarted);
            MessageBus.UnSubscribe<BoosterFinishedEvent>(OnBoosterFinished);
            MessageBus.UnSubscribe<BoosterDismissedEvent>(OnBoosterDismissed);
        }
        #endregion

        /// <summary>
        /// Reads the stored flag before writing true. _notFirstSession therefore reflects the state
        /// from before this run; swapping the two lines would make it read the value just written.
        /// </summary>
        private void CheckFirstSession()
        {
            _notFirstSession = PlayerPrefsX.GetBool(FIRST_SESSION);
            PlayerPrefsX.SetBool(FIRST_SESSION, true);
        }

        /// <summary>
        /// Uses less-than-or-equal, so a count of zero or a negative count both show the offer.
        /// </summary>
        private void SetupQualitySealOffer()
        {
            _qualitySealButton.gameObject.SetActive(DataManager.GetCount(DataID.GOLD_DOOR) <= 0);
        }

        /// <summary>
        /// Returns true only when the mode actually changed and the visuals were reapplied. The
        /// callers in RefreshQuestButton ignore the result. The message text comes from the "UI"
        /// language category.
        /// </summary>
        private bool ShowQuestButtonAsCompleted()
        {
            if (_questMode != eQuestMode.COMPLETED)
            {
                _questMode = eQuestMode.COMPLETED;
                var iconQuestSprite = _assetProvider.ProvideResourceByName<Sprite>("icon_main_quest_completed");
                var iconMailSprite = _assetProvider.ProvideResourceByName<Sprite>("icon_main_quest_completed");
                _questButtonIcon.sprite = iconQuestSprite;
                _questButton.gameObject.SetActive(true);
                _questInfoWidget.ShowInfo(Language.Get("UI_MAIN_MENU_QUEST_DIALOG_COMPLETED", "UI"), iconMailSprite);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Same as the completed variant but with the in-progress sprite and message. Its mode
        /// check prevents reloading sprites on every refresh while the task stays unfinished.
        /// </summary>
        private bool ShowQuestButtonAsInProgress()
        {
            if (_questMode != eQuestMode.IN_PROGRESS)
            {
                _questMode = eQuestMode.IN_PROGRESS;
                var iconQuestSprite = _assetProvider.ProvideResourceByName<Sprite>("icon_main_quest_incompleted");
                var iconMailSprite = _assetProvider.ProvideResourceByName<Sprite>("icon_main_quest_incompleted");
                _questButtonIcon.sprite = iconQuestSprite;
                _questButton.gameObject.SetActive(true);
                _questInfoWidget.ShowInfo(Language.Get("UI_MAIN_MENU_QUEST_DIALOG_IN_PROGRESS", "UI"), iconMailSprite);
                return true;
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Opens the quest menu without moving the selection highlight.
        /// </summary>
        private void OnQuestButtonClick()
        {
            _uiSystem.ShowQuestMenu();
        }

        private void OnMainShopButtonClick()
        {
            RefeshChooseBG(_mainShopBtn.transform, Vector3.zero);
            DortanorLog.Log("点击主战舰按钮");
        }

        /// <summary>
        /// Passes false to ShowShopMenu, the same argument used for the other bottom-bar menus
        /// opened from here.
        /// </summary>
        private void OnShopButtonClick()
        {
            RefeshChooseBG(_shopButton.transform, Vector3.zero);
            _uiSystem.ShowShopMenu(false);
  
        }

        private void OnToolsButtonClick()
        {
            RefeshChooseBG(_toolsButton.transform, Vector3.zero);
            _uiSystem.ShowPremiumResearchesMenu(false);
        }

        /// <summary>
        /// The only bottom button whose highlight uses a nonzero offset, (26, 8, 0), relative to
        /// the button.
        /// </summary>
        private void OnMultiplyButtonClick()
        {
            RefeshChooseBG(_multiplyButton.transform, new Vector3(26,8,0));
            _uiSystem.ShowMultiplierMenu(false);
        }

        private void OnPrestigeButtonClick()
        {
            _uiSystem.ShowEvolutionMenu();
        }

        /// <summary>
        /// Reached only from the "off" button, because the "on" button has no listener.
        /// </summary>
        private void OnGeneralManagerButtonClicked()
        {
            UiSystem.ShowGeneralManagerMenu();
        }

        /// <summary>
        /// Opens the office manager menu on its Marketing tab. OnStatsButtonClick opens the same
        /// menu on the Stats tab.
        /// </summary>
        private void OnManagementButtonClicked()
        {
            RefeshChooseBG(_managementButton.transform, Vector3.zero);
            _uiSystem.ShowOfficeManagerMenu(OfficeManager.OfficeManagerMenu.Tab.Marketing, false);
        }

        /// <summary>
        /// Moves the one shared highlight under the given button. Being the first sibling makes it
        /// draw behind the button's own graphics, since Unity UI draws siblings in order. Position
        /// and scale are set after reparenting, because SetParent keeps the world transform by
        /// default and would otherwise leave a different local scale.
        /// </summary>
        void RefeshChooseBG(Transform par,Vector3 localPos)
        {
            _btnChooseBG.transform.SetParent(par);
            _btnChooseBG.transform.SetAsFirstSibling();
            _btnChooseBG.transform.localPosition = localPos;
            _btnChooseBG.transform.localScale = Vector3.one*1.5f;
        }

        /// <summary>
        /// Above 3600 seconds the label stops at minutes, otherwise at seconds. For example, 5400
        /// gives an hours-and-minutes label and 1800 an hours-to-seconds one. Exactly 3600 still
        /// shows seconds.
        /// </summary>
        private void RefreshMultiplierButton()
        {
            var remainingVideoMultiplierSeconds = _gameplaySystem.GetVideoMultiplierTimeLeft();

            if(remainingVideoMultiplierSeconds > 0)
            {
                _multiplierMarkerInactive.SetActive(false);
                _multiplierMarkerActive.SetActive(true);
                _multiplierTimeLeftLabel.text = remainingVideoMultiplierSeconds.ToCronometer(ExtensionMethods.TIME_UNIT.HOURS, remainingVideoMultiplierSeconds > 3600 ? ExtensionMethods.TIME_UNIT.MINUTES : ExtensionMethods.TIME_UNIT.SECONDS);

                _videoNotification.SetActive(false);
            }
            else
            {
                _multiplierMarkerInactive.SetActive(true);
                _multiplierMarkerActive.SetActive(false);
                
                _videoNotification.SetActive(true);
            }
        }

        private void OnSettingsButtonClick()
        {
            _uiSystem.ShowSettingsMenu();
        }

        private void OnQualitySealClick()
        {
            _uiSystem.ShowQualitySealMenu();
        }

        /// <summary>
        /// Sends whatever sale the last RefreshSaleButton cached.
        /// </summary>
        private void OnSaleButtonClick()
        {
            _uiSystem.ShowSaleMenu(_currentSaleDynamicModel);
        }

        private void OnStatsButtonClick()
        {
            // Shares the office manager menu with the management button but opens it on the Stats
            // tab, and does not move the selection highlight.
            _uiSystem.ShowOfficeManagerMenu(OfficeManager.OfficeManagerMenu.Tab.Stats, false);
        }

        #region Boosters API

        /// <summary>
        /// Only opens the watch-video popup. Any booster started from there comes back through
        /// BoosterStartedEvent.
        /// </summary>
        private void OnBusBoosterButtonClicked()
        {
            UiSystem.Popups.ShowWatchVideoForBusBoosterPopup();
        }

        private void OnShopsBoosterButtonClicked()
        {
            UiSystem.Popups.ShowWatchVideoForShopsBoosterPopup();
        }

        private void OnCheckoutsBoosterButtonClicked()
        {
            UiSystem.Popups.ShowWatchVideoForCheckoutsBoosterPopup();
        }

        /// <summary>
        /// The event is cast with "as" to its concrete type. Only Shops and Checkouts have timers,
        /// so a Bus start only refreshes the buttons. Both refreshes run right away so the buttons
        /// and labels match before the next tick.
        /// </summary>
        private void OnBoosterStarted(IMessageBusEvent eventData)
        {
            switch ((eventData as BoosterStartedEvent).BoosterType)
            {
                case BoosterType.Shops:
                    ShowShopsBoosterTimer();
                    break;
                case BoosterType.Checkouts:
                    ShowCheckoutsBoosterTimer();
                    break;
            }

            RefreshBoostersButtons();
            RefreshBoostersTimers();
        }

        /// <summary>
        /// Hides the matching button only. Timers are left to OnBoosterFinished and
        /// RefreshBoostersTimers.
        /// </summary>
        private void OnBoosterDismissed(IMessageBusEvent eventData)
        {
            switch ((eventData as BoosterDismissedEvent).BoosterType)
            {
                case BoosterType.Bus:
                    HideBusBoosterButton();
                    break;
                case BoosterType.Shops:
                    HideShopsBoosterButton();
                    break;
                case BoosterType.Checkouts:
                    HideCheckoutsBoosterButton();
                    break;
            }
        }

        /// <summary>
        /// Hides the timer for Shops or Checkouts. A Bus finish has no timer and is ignored here.
        /// </summary>
        private void OnBoosterFinished(IMessageBusEvent eventData)
        {
            switch ((eventData as BoosterFinishedEvent).BoosterType)
            {
                case BoosterType.Shops:
                    HideShopsBoosterTimer();
                    break;
                case BoosterType.Checkouts:
                    HideCheckoutsBoosterTimer();
                    break;
            }
        }

        /// <summary>
        /// On the hidden-to-visible change this also calls MakeBoosterAvailable on the boosters
        /// system before animating. Showing the button therefore changes booster state, not just
        /// the UI. The two methods below do the same for Shops and Checkouts.
        /// </summary>
        private void ShowBusBoosterButton()
        {
            if (!_isBusBoosterButtonVisible)
            {
                BoostersSystem.MakeBoosterAvailable(BoosterType.Bus);
                ShowBoosterButton(_busBoosterButton.GetComponent<CanvasGroup>());
                _isBusBoosterButtonVisible = true;
            }
        }

        private void ShowShopsBoosterButton()
        {
            if (!_isShopsBoosterButtonVisible)
            {
                BoostersSystem.MakeBoosterAvailable(BoosterType.Shops);
                ShowBoosterButton(_shopsBoosterButton.GetComponent<CanvasGroup>());
                _isShopsBoosterButtonVisible = true;
            }
        }

        private void ShowCheckoutsBoosterButton()
        {
            if (!_isCheckoutsBoosterButtonVisible)
            {
                BoostersSystem.MakeBoosterAvailable(BoosterType.Checkouts);
                ShowBoosterButton(_checkoutsBoosterButton.GetComponent<CanvasGroup>());
                _isCheckoutsBoosterButtonVisible = true;
            }
        }

        /// <summary>
        /// Animates only if the flag says the button is visible, then clears the flag. Repeated
        /// hides from refreshes and dismiss events are therefore harmless.
        /// </summary>
        private void HideBusBoosterButton()
        {
            if (_isBusBoosterButtonVisible)
            {
                HideBoosterButton(_busBoosterButton.GetComponent<CanvasGroup>());
                _isBusBoosterButtonVisible = false;
            }
        }

        private void HideShopsBoosterButton()
        {
            if (_isShopsBoosterButtonVisible)
            {
                HideBoosterButton(_shopsBoosterButton.GetComponent<CanvasGroup>());
                _isShopsBoosterButtonVisible = false;
            }
        }

        private void HideCheckoutsBoosterButton()
        {
            if (_isCheckoutsBoosterButtonVisible)
            {
                HideBoosterButton(_checkoutsBoosterButton.GetComponent<CanvasGroup>());
                _isCheckoutsBoosterButtonVisible = false;
            }
        }

        /// <summary>
        /// Buttons slide in with offset -100 and out with 100 over 0.2 s. Timers use 200 and -200.
        /// </summary>
        private void ShowBoosterButton(CanvasGroup canvas)
        {
            UIAnimations.ShowHorizontalIn(canvas, 0.2f, -100);
        }

        private void HideBoosterButton(CanvasGroup canvas)
        {
            UIAnimations.HideHorizontalOut(canvas, 0.2f, 100);
        }

        /// <summary>
        /// After the two Prepend calls the order is: a 0.001 s interval, a layout rebuild, the
        /// slide, another 0.001 s interval, then a second rebuild. The timers area reflows both
        /// before and after the timer moves.
        /// </summary>
        private void ShowBoosterTimer(CanvasGroup canvas)
        {
            var animation = UIAnimations.ShowHorizontalIn(canvas, 0.2f, 200);
            animation.PrependCallback(() => {
                // The rebuild targets the shared timers area, not the single timer, so sibling
                // timers are repositioned around the one being shown.
                LayoutRebuilder.ForceRebuildLayoutImmediate(_boostersTimersArea.rectTransform());
            });
            animation.PrependInterval(0.001f);
            animation.AppendInterval(0.001f);
            animation.AppendCallback(() => {
                LayoutRebuilder.ForceRebuildLayoutImmediate(_boostersTimersArea.rectTransform());
            });
        }

        /// <summary>
        /// Unlike ShowBoosterTimer, no layout rebuild is added around the hide animation.
        /// </summary>
        private void HideBoosterTimer(CanvasGroup canvas)
        {
            UIAnimations.HideHorizontalOut(canvas, 0.2f, -200);
        }

        /// <summary>
        /// Each timer's Show and Hide pair is guarded by its own flag, the same way the booster
        /// buttons are.
        /// </summary>
        private void ShowShopsBoosterTimer()
        {
            if (!_isShopsBoosterTimerVisible)
            {
                ShowBoosterTimer(_shopsTimer);
                _isShopsBoosterTimerVisible = true;
            }
        }

        private void ShowCheckoutsBoosterTimer()
        {
            if (!_isCheckoutsBoosterTimerButtonVisible)
            {
                ShowBoosterTimer(_checkoutsTimer);
                _isCheckoutsBoosterTimerButtonVisible = true;
            }
        }

        private void HideShopsBoosterTimer()
        {
            if (_isShopsBoosterTimerVisible)
            {
                HideBoosterTimer(_shopsTimer);
                _isShopsBoosterTimerVisible = false;
            }
        }

        private void HideCheckoutsBoosterTimer()
        {
            if (_isCheckoutsBoosterTimerButtonVisible)
            {
                HideBoosterTimer(_checkoutsTimer);
                _isCheckoutsBoosterTimerButtonVisible = false;
            }
        }

        /// <summary>
        /// The timer is shown and its icon picked only when time first becomes positive, and hidden
        /// only when it drops back to zero or below. For example, 7200 seconds formats down to
        /// minutes and 59 down to seconds.
        /// </summary>
        private void RefreshMarketingButton()
        {
            int remainingVideoMultiplierSeconds = _marketingSystem.GetMarketingCampaignTimeLeft();

            if (remainingVideoMultiplierSeconds > 0)
            {
                if (!boosterActive)
                {
                    boosterActive = true;
                    var iconKey = GetActiveMarketingIconName();
                    ShowMarketingBoosterTimer(iconKey);
                }
                    
                if (remainingVideoMultiplierSeconds > 3600)
                {
                    _marketingTimerLabel.text = remainingVideoMultiplierSeconds.ToCronometer(ExtensionMethods.TIME_UNIT.HOURS, ExtensionMethods.TIME_UNIT.MINUTES);
                }
                else
                {
                    _marketingTimerLabel.text = remainingVideoMultiplierSeconds.ToCronometer(ExtensionMethods.TIME_UNIT.HOURS, ExtensionMethods.TIME_UNIT.SECONDS);
                }
            }
            else
            {
                if (boosterActive)
                {
                    boosterActive = false;
                    HideMarketingBoosterTimer();
                }
            }
        }

        /// <summary>
        /// Maps the active campaign type to a sprite name. Any type other than newspaper, radio or
        /// social falls through to the TV icon. It is called only while campaign time is positive.
        /// </summary>
        private string GetActiveMarketingIconName()
        {
            var marketingModel = _marketingSystem.GetActiveMarketingModel();
            switch (marketingModel.id)
            {
                case MarketingStaticModel.MarketingType.NEWSPAPER:
                    {
                        return "icon_marketing_newspaper";
                    }

                case MarketingStaticModel.MarketingType.RADIO:
                    {
                        return "icon_marketing_radio";
                    }

                case MarketingStaticModel.MarketingType.SOCIAL:
                    {
                        return "icon_marketing_social_media";
                    }

                default:
                    {
                        return "icon_marketing_tv";
                    }
            }
        }

        /// <summary>
        /// The icon sprite is loaded only on the hidden-to-visible change. A call while the timer
        /// is already visible leaves the icon unchanged.
        /// </summary>
        private void ShowMarketingBoosterTimer(string iconKey)
        {
            if(!_isMarketingBoosterTimerButtonVisible)
            {
                _marketingTimerImage.sprite = _assetProvider.ProvideResourceByName<Sprite>(iconKey);
                ShowBoosterTimer(_marketingTimer);
                _isMarketingBoosterTimerButtonVisible = true;
            }
        }

        private void HideMarketingBoosterTimer()
        {
            if(_isMarketingBoosterTimerButtonVisible)
            {
                HideBoosterTimer(_marketingTimer);
                _isMarketingBoosterTimerButtonVisible = false;
            }
        }

        #endregion

        #region 是否显示vip按钮
        /// <summary>
        /// Each call adds another listener without removing earlier ones, so repeated calls stack
        /// click actions until HideVipButton clears them all.
        /// </summary>
        public void ShowVipButton(Action clickAction = null)
        {
            vipButton.gameObject.SetActive(true);
            vipButton.onClick.AddListener(()=> {
                clickAction?.Invoke();
            });
        }
        /// <summary>
        /// RemoveAllListeners clears every listener added in code, including those stacked by
        /// ShowVipButton. Persistent listeners set in the inspector are not removed.
        /// </summary>
        public void HideVipButton()
        {
            vipButton.gameObject.SetActive(false);
            vipButton.onClick.RemoveAllListeners();
        }
        #endregion
    }
}
