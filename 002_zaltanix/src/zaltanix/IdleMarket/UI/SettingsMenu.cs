/*
 * Wires the FAQ and close buttons of the settings screen in the base subscribe hooks and animates
 * its header and content. The FAQ button opens a popup through UiSystem, and the close button uses
 * the inherited back handler.
 */
using DG.Tweening;
using UnityEngine;
using Zaltanix.IdleMarket.UI.Buttons;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// Settings, opened from the main menu's settings button: the FAQ button opens the FAQ popup
    /// and the close button goes back.
    /// </summary>
    public class SettingsMenu : MarketMenu
    {
        [SerializeField] private CanvasGroup _headerArea;
        [SerializeField] private CanvasGroup _contentArea;
        [SerializeField] private MarketButton _faqButton;
        [SerializeField] private MarketButton _closeButton;

        protected override void SubscribeToEventsInternal()
        {
            _faqButton.onClick.AddListener(OnFAQButtonClick);
            // The close button reuses the inherited OnBackButtonClicked, so closing settings
            // behaves like going back from any other menu.
            _closeButton.onClick.AddListener(OnBackButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _faqButton.onClick.RemoveListener(OnFAQButtonClick);
            _closeButton.onClick.RemoveListener(OnBackButtonClicked);
        }

        private void OnFAQButtonClick()
        {
            // The FAQ goes through the popups system, not through ShowMenu.
            UiSystem.Popups.ShowFAQPopup();
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
        {
            // With 0.2 s the header fades over 0.2 s and the content starts at 0.1 s.
            return UIAnimations.ShowMenu(_headerArea, new CanvasGroup[] { _contentArea }, duration);
        }

        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
        {
            // On hide the header and the content fade out together from the start.
            return UIAnimations.HideMenu(_headerArea, new CanvasGroup[] { _contentArea }, duration);
        }
    }
}
