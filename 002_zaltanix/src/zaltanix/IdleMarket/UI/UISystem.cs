using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Evolution;
using Zaltanix.IdleMarket.UI.GeneralManager;
using Zaltanix.IdleMarket.UI.OfficeManager;
using Zaltanix.IdleMarket.UI.Restroom;
using Zaltanix.IdleMarket.UI.SellingPoint;
using Zaltanix.IdleMarket.Utils;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// Host of every screen: the main menu, the header with money and gems, the progress widgets,
    /// one menu at a time over a themed background, the popups and the reward effects.
    /// </summary>
    public class UISystem : MonoBehaviour
    {
        [Header("Systems")]
        [SerializeField] private PopupsSystem _popups;
        [SerializeField] private UiEffectsSystem _effects;
        [SerializeField] private MenuThemeController _menuThemeController;
        [SerializeField] private EmployeesProgressSystem _employeesProgressSystem;
        [SerializeField] private CameraMovementController _worldCameraMovement;

        [Header("Header")]
        [SerializeField] private CanvasGroup _header;
        [SerializeField] private TextMeshProUGUI _moneyLabel;
        [SerializeField] private TextMeshProUGUI _gemsLabel;
        [SerializeField] private CanvasGroup _progressWidgets;

        [Header("Menus")]
        [SerializeField] private MainMenu _mainMenu;
        [SerializeField] private QuestsMenu _questsMenu;
        [SerializeField] private EvolutionMenu _evolutionMenu;
        [SerializeField] private PrestigeMenu _prestigeMenu;
        [SerializeField] private GeneralManagerMenu _generalManagerMenu;
        [SerializeField] private QualitySealMenu _qualitySealMenu;
        [SerializeField] private SaleMenu _saleMenu;
        [SerializeField] private OfficeManagerMenu _officeManagerMenu;
        [SerializeField] private RestroomMenu _restroomMenu;
        [SerializeField] private SellingPointMenu _sellingPointMenu;
        [SerializeField] private ShopMenu _shopMenu;
        [SerializeField] private PremiumResearchesMenu _premiumResearchesMenu;
        [SerializeField] private MultiplierMenu _multiplierMenu;
        [SerializeField] private SettingsMenu _settingsMenu;
        [SerializeField] private MarketMenu _tokenCDKeyMenu;

        [Header("Parameters")]
        [SerializeField] private float _menuDuration = 0.2f;

        [Inject] private MarketSystem _marketSystem;

        private bool _isMainMenuEnabled = true;

        public PopupsSystem Popups => _popups;
        public UiEffectsSystem Effects => _effects;
        public EmployeesProgressSystem EmployeesProgressSystem => _employeesProgressSystem;
        public CameraMovementController WorldCameraMovement => _worldCameraMovement;

        public MarketMenu CurrentMenu { get; private set; }
        public bool HasMenuVisible => CurrentMenu != null;
        public bool HasPopupVisible => _popups.HasPopupVisible;
        /// <summary>
        /// True while the main menu is on screen, enabled and not covered by another menu.
        /// </summary>
        public bool IsMainMenuActive => _isMainMenuEnabled && _mainMenu.IsVisible && CurrentMenu == null;

        /// <summary>
        /// Initializes the popups, effects, background and every menu, and leaves all menus hidden;
        /// the main menu is shown later by TaskShowMainMenu.
        /// </summary>
        public void Initialize()
        {
            _popups.Initialize();
            _effects.Initialize();
            _menuThemeController.Initialize();

            foreach (var menu in AllMenus())
            {
                menu.Initialize();
                menu.gameObject.SetActive(false);
            }

            // The restroom's panels refresh every second from the start, so they get their model now.
            if (_restroomMenu != null)
                _restroomMenu.RefreshData();
        }

        public void Tick(float deltaTime)
        {
            if (_moneyLabel != null)
                _moneyLabel.text = _marketSystem.GetMoney().ToShortUnitWithUnits();
            if (_gemsLabel != null)
                _gemsLabel.text = DataManager.GetCount(DataID.DIAMOND).ToString();
        }

        public MainMenu GetMainMenu() => _mainMenu;
        public EvolutionMenu GetEvolutionMenu() => _evolutionMenu;

        #region Main menu, header and widgets
        public void ShowMainMenu(float duration = 0.2f, Action onShown = null)
        {
            var sequence = DOTween.Sequence().SetId("UI");
            sequence.Append(_mainMenu.ShowAnimated(duration));
            sequence.AppendCallback(() =>
            {
                _mainMenu.GetFocus();
                onShown?.Invoke();
            });
        }

        public void HideMainMenu(float duration)
        {
            _mainMenu.HideAnimated(duration);
        }

        public void EnableMainMenu()
        {
            SetMainMenuEnabled(true);
        }

        public void DisableMainMenu()
        {
            SetMainMenuEnabled(false);
        }

        public void ShowHeader(float duration, Action onShown = null)
        {
            ShowGroup(_header, duration, onShown);
        }

        public void HideHeader(float duration, Action onHidden = null)
        {
            HideGroup(_header, duration, onHidden);
        }

        public void ShowProgressWidgets(float duration)
        {
            ShowGroup(_progressWidgets, duration, null);
        }

        public void HideProgressWidgets(float duration)
        {
            HideGroup(_progressWidgets, duration, null);
        }

        public void ShowVipButton(Action clickAction)
        {
            _mainMenu.ShowVipButton(clickAction);
        }

        public void HideVipButton()
        {
            _mainMenu.HideVipButton();
        }
        #endregion

        #region Menus
        public void ShowQuestMenu() => ShowMenu(_questsMenu);
        public void ShowEvolutionMenu() => ShowMenu(_evolutionMenu);
        public void ShowGeneralManagerMenu() => ShowMenu(_generalManagerMenu);
        public void ShowSettingsMenu() => ShowMenu(_settingsMenu);
        public void ShowTokenCDKey() => ShowMenu(_tokenCDKeyMenu);
        public void ShowShopMenu(bool fromNavigation) => ShowMenu(_shopMenu, fromNavigation);
        public void ShowPremiumResearchesMenu(bool fromNavigation) => ShowMenu(_premiumResearchesMenu, fromNavigation);
        public void ShowMultiplierMenu(bool fromNavigation) => ShowMenu(_multiplierMenu, fromNavigation);

        public void ShowQualitySealMenu()
        {
            _qualitySealMenu.SetData();
            ShowMenu(_qualitySealMenu);
        }

        public void ShowSaleMenu(SaleDynamicModel sale)
        {
            _saleMenu.SetSale(sale);
            ShowMenu(_saleMenu);
        }

        public void ShowOfficeManagerMenu(OfficeManagerMenu.Tab tab, bool fromNavigation)
        {
            _officeManagerMenu.SetTab(tab);
            ShowMenu(_officeManagerMenu, fromNavigation);
        }

        public void ShowRestroomMenu()
        {
            _restroomMenu.RefreshData();
            ShowMenu(_restroomMenu);
        }

        /// <summary>
        /// Opened by tapping a zone: the restroom has its own screen, every other zone the shop's.
        /// </summary>
        public void ShowSellingPointMenu(string zone)
        {
            if (zone == "TOILET")
            {
                ShowRestroomMenu();
                return;
            }
            _sellingPointMenu.SetGenerator(zone);
            ShowMenu(_sellingPointMenu);
        }

        /// <summary>
        /// The prestige overlay plays over whatever is on screen and is not the current menu.
        /// </summary>
        public void ShowPrestigeMenu(float duration)
        {
            _prestigeMenu.ShowAnimated(duration);
        }

        public void HidePrestigeMenu(float duration)
        {
            _prestigeMenu.HideAnimated(duration);
        }

        /// <summary>
        /// Tells the player what was earned while away; the money flies in and the menu counts as
        /// closed when the player closes the message.
        /// </summary>
        public void ShowWelcomeBackMenu(double oldMoney, int timeElapsed, double moneyEarned, Action onShown, Action onClosed)
        {
            // The description with the money and the time filled in is a key with no text: it shows
            // as it is.
            _popups.ShowLabelPopup("UI_WELCOME_BACK_TITLE", string.Format(Language.Get("UI_WELCOME_BACK_DESCRIPTION", "UI"), moneyEarned.ToShortUnitWithUnits(), timeElapsed.ToShortReadableTime()), () =>
            {
                _marketSystem.GetModel().moneyPending = 0;
                _effects.ShowMoneyExplosion();
                _effects.AddMoneyAnimated(moneyEarned, Vector2.zero);
                onClosed?.Invoke();
            });
            onShown?.Invoke();
        }

        /// <summary>
        /// Hides the current menu and its background and gives the focus back to the main menu.
        /// Without a current menu the callback runs at once.
        /// </summary>
        public void HideCurrentMenu(Action onHidden = null)
        {
            if (CurrentMenu == null)
            {
                onHidden?.Invoke();
                return;
            }

            var sequence = DOTween.Sequence().SetId("UI");
            sequence.Join(CurrentMenu.HideAnimated(_menuDuration));
            sequence.Join(_menuThemeController.Hide(_menuDuration));
            sequence.AppendCallback(() => onHidden?.Invoke());

            CurrentMenu = null;
            _mainMenu.GetFocus();
        }

        /// <summary>
        /// Shows a menu as the current one. Coming from another menu through the bottom bar, the
        /// background slides to the new theme instead of leaving and coming back.
        /// </summary>
        private void ShowMenu(MarketMenu menu, bool fromNavigation = false)
        {
            if (menu == null)
            {
                Debug.LogError("UISystem: this menu is not in the scene");
                return;
            }

            if (CurrentMenu == menu)
            {
                menu.GetFocus();
                return;
            }

            var previous = CurrentMenu;
            CurrentMenu = menu;

            var sequence = DOTween.Sequence().SetId("UI");
            if (previous != null)
            {
                sequence.Join(previous.HideAnimated(_menuDuration));
                if (fromNavigation)
                    sequence.Join(_menuThemeController.TransitionToLeft(menu.Theme));
                else
                    sequence.Join(_menuThemeController.Show(menu.Theme, _menuDuration));
            }
            else
            {
                sequence.Join(_menuThemeController.Show(menu.Theme, _menuDuration));
            }
            sequence.Join(menu.ShowAnimated(_menuDuration));

            menu.GetFocus();
        }
        #endregion

        private void SetMainMenuEnabled(bool isEnabled)
        {
            _isMainMenuEnabled = isEnabled;
            var canvas = _mainMenu.GetComponent<CanvasGroup>();
            if (canvas != null)
            {
                canvas.interactable = isEnabled;
                canvas.blocksRaycasts = isEnabled;
            }
        }

        private void ShowGroup(CanvasGroup group, float duration, Action onShown)
        {
            group.gameObject.SetActive(true);
            var sequence = UIAnimations.ShowGroupFadeIn(group, duration);
            sequence.AppendCallback(() => onShown?.Invoke());
        }

        private void HideGroup(CanvasGroup group, float duration, Action onHidden)
        {
            var sequence = UIAnimations.HideGroupFadeOut(group, duration);
            sequence.AppendCallback(() =>
            {
                group.gameObject.SetActive(false);
                onHidden?.Invoke();
            });
        }

        private MarketMenu[] AllMenus()
        {
            return Array.FindAll(new MarketMenu[]
            {
                _mainMenu, _questsMenu, _evolutionMenu, _prestigeMenu, _generalManagerMenu, _qualitySealMenu, _saleMenu,
                _officeManagerMenu, _restroomMenu, _sellingPointMenu, _shopMenu, _premiumResearchesMenu, _multiplierMenu, _settingsMenu, _tokenCDKeyMenu
            }, menu => menu != null);
        }
    }
}
