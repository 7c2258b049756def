using UnityEngine;
using UnityEngine.EventSystems;

namespace Zaltanix.IdleMarket.UI.Buttons
{
    /// <summary>
    /// A button that, while held, clicks again after a delay and then at a shorter interval, so a
    /// purchase can be repeated without tapping.
    /// </summary>
    public class MarketRepeatableButton : MarketButton, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] private float _firstRepeatDelay = 0.5f;
        [SerializeField] private float _repeatInterval = 0.1f;

        private bool _isHeld;
        private float _nextRepeat;

        public void OnPointerDown(PointerEventData eventData)
        {
            _isHeld = true;
            _nextRepeat = _firstRepeatDelay;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _isHeld = false;
        }

        private void Update()
        {
            if (!_isHeld)
                return;

            // Stops repeating as soon as the button stops being clickable, for example when the
            // money runs out.
            if (!IsActive() || !IsInteractable())
            {
                _isHeld = false;
                return;
            }

            _nextRepeat -= Time.unscaledDeltaTime;
            if (_nextRepeat <= 0)
            {
                _nextRepeat = _repeatInterval;
                onClick.Invoke();
            }
        }
    }
}
