using DG.Tweening;
using UnityEngine;
using Zaltanix.IdleMarket.Events;
using Zaltanix.Messaging;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// Base of every market screen. UISystem initializes it once, then shows and hides it; showing
    /// activates the object and publishes MenuOpenedEvent once the tween ends, hiding publishes
    /// MenuClosedEvent and deactivates the object once its tween ends.
    /// </summary>
    public abstract class MarketMenu : MonoBehaviour
    {
        [SerializeField] protected EMenuTheme _theme;
        [SerializeField] private bool _refreshEachSecond;
        [SerializeField] private float _bannerOffset;

        [Inject] protected IMessageBus MessageBus { get; private set; }
        [Inject] protected UISystem UiSystem { get; private set; }

        public EMenuTheme Theme => _theme;
        public bool RefreshEachSecond => _refreshEachSecond;
        public float BannerOffset => _bannerOffset;
        public bool IsInitialized { get; private set; }
        public bool IsSubscribedToEvents { get; private set; }
        public bool IsVisible { get; private set; }

        public virtual void Initialize()
        {
            InitializeInternal();
            SubscribeToEvents();

            IsInitialized = true;
        }

        public void SubscribeToEvents()
        {
            // Unsubscribes first so handlers are never added twice.
            if (IsSubscribedToEvents)
                UnSubscribeToEvents();

            SubscribeToEventsInternal();
            IsSubscribedToEvents = true;
        }

        public void UnSubscribeToEvents()
        {
            if (IsSubscribedToEvents)
            {
                UnSubscribeToEventsInternal();
                IsSubscribedToEvents = false;
            }
        }

        /// <summary>
        /// Called by UISystem each time the menu becomes the one on screen.
        /// </summary>
        public virtual void GetFocus()
        {
            Refresh();
        }

        public Sequence ShowAnimated(float duration = 0.2f)
        {
            IsVisible = true;
            gameObject.SetActive(true);

            var sequence = DOTween.Sequence().SetId("UI");
            sequence.Append(ShowAnimatedInternal(duration));
            sequence.AppendCallback(() => MessageBus.Notify(new MenuOpenedEvent(this)));
            return sequence;
        }

        public Sequence HideAnimated(float duration = 0.2f)
        {
            IsVisible = false;

            var sequence = DOTween.Sequence().SetId("UI");
            sequence.Append(HideAnimatedInternal(duration));
            sequence.AppendCallback(() =>
            {
                // A show that started during the hide keeps the menu on screen.
                if (!IsVisible)
                    gameObject.SetActive(false);
                MessageBus.Notify(new MenuClosedEvent(this));
            });
            return sequence;
        }

        protected void OnBackButtonClicked()
        {
            UiSystem.HideCurrentMenu();
        }

        protected virtual void InitializeInternal() { }
        protected virtual void Refresh() { }

        protected abstract Sequence ShowAnimatedInternal(float duration = 0.2f);
        protected abstract Sequence HideAnimatedInternal(float duration = 0.2f);

        protected virtual void SubscribeToEventsInternal() { }
        protected virtual void UnSubscribeToEventsInternal() { }
    }
}
