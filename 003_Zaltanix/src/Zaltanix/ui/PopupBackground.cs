using UnityEngine;

namespace zaltanix.ui
{
    /// <summary>
    /// Backdrop drawn just under the top popup. A click on it is forwarded to that popup's
    /// OnPopupBackgroundClick.
    /// </summary>
    public class PopupBackground : BasicMenu
    {
        private Coroutine _waitAndSetCallbackCoroutine;
        
        private OnBackgroundClick _backgroundClick;
        public delegate void OnBackgroundClick();

        /// <summary>
        /// Drops the callback as soon as the backdrop starts hiding, so a click during the out
        /// animation reaches no popup.
        /// </summary>
        public void OnPopupBackgroundOutAnimationStart()
        {
            _backgroundClick = null;
        }

        public void Refresh()
        {
            // Only the top popup decides. If it asks for no backdrop, the backdrop hides even when
            // popups beneath it want one.
            PopupMenu popup = _menuController.PeekTopPopup();
            if (popup != null && popup.showPopupBackground)
            {
                Show();

                // One below the popup's canvas, so the backdrop sits behind the popup but above
                // lower layers. A popup at 20 puts the backdrop at 19.
                SetSortingOrder(popup.canvas.sortingOrder - 1);

                SetCallback(popup.OnPopupBackgroundClick);
            }
            else
            {
                Hide();
            }
        }

        private void SetSortingOrder(int sortingOrder) 
        {
            canvas.sortingOrder = sortingOrder;
        }

        /// <summary>
        /// Cancels any pending assignment so an older popup's callback cannot land after a newer
        /// one. Clicks do nothing until the wait ends. On an inactive object no callback is set
        /// until the next Refresh.
        /// </summary>
        private void SetCallback(OnBackgroundClick callback)
        {
            if (_waitAndSetCallbackCoroutine != null) {
                StopCoroutine(_waitAndSetCallbackCoroutine);
                _waitAndSetCallbackCoroutine = null;
            }

            _backgroundClick = null;

            if (gameObject.activeInHierarchy) {
                _waitAndSetCallbackCoroutine = StartCoroutine(WaitAndSetCallback(callback));
            }
        }

        private System.Collections.IEnumerator WaitAndSetCallback(OnBackgroundClick callback) {
            // For some reason the onPointerDown event is being triggered right when the button is mounted.
            // This happens on iOS only. For this reason we have to wait a frame to set the onClick event for
            // the background button
            yield return null;
            _backgroundClick = callback;
        }

        public void OnButtonClick()
        {
            if (_backgroundClick != null) {
                _backgroundClick();
            }
        }
    }
}
