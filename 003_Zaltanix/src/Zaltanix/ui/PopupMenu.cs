/*
 * Menu that registers itself with the menu controller as a popup while its in and out animations
 * run, and keeps the shared popup background in sync. Registration happens before the background
 * refresh, so the background reads the new top popup. Background clicks and the native back button
 * both hide the popup unless the input filter is on.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
    public class PopupMenu : BasicMenu
    {
        public bool showPopupBackground = true;

        [Inject]
        private PopupBackground _popupBackground;
        [Inject]
        protected input.FilteredInputModule _filteredInputModule;
        
        public void OnPopupInAnimationStart()
        {
            _menuController.AddPopup(this);
            if (showPopupBackground) {
                _popupBackground.Refresh();
            }
        }

        public void OnPopupOutAnimationStart()
        {
            _menuController.RemovePopup(this);
            if (showPopupBackground) {
                _popupBackground.Refresh();
            }
        }

        public virtual void OnPopupBackgroundClick()
        {
            // While the input filter is enabled, dismissal is ignored.
            if (!_filteredInputModule.isFilterEnabled) {
                Hide();
            }
        }

        public override void OnNativeBackButtonClick()
        {
            OnPopupBackgroundClick();
        }
    }
}
