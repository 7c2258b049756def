/*
 * Base for the office manager pages. It fades the page's own CanvasGroup in and out. After
 * Initialize, it passes each server-second event on to OnSecondElapsed, but only while the page is
 * active. Subclasses plug in through the protected virtual hooks. Initialize needs injection to
 * have run, because it uses MessageBus.
 */
using DG.Tweening;
using UnityEngine;
using zaltanix.coreserver.controllers;
using Zaltanix.Messaging;
using Zenject;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    /// <summary>
    /// One page of the office manager menu. While its object is active it gets OnSecondElapsed
    /// every server second.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public abstract class OfficeManagerTab : MonoBehaviour
    {
        [Inject] protected IMessageBus MessageBus { get; private set; }

        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            // The subclass setup runs before the subscriptions, so no tick or subclass event
            // reaches a page that is only half set up.
            InitializeInternal();
            MessageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
            SubscribeToEventsInternal();

            IsInitialized = true;
        }

        public virtual Sequence ShowAnimated(float duration = 0.2f)
        {
            var sequence = DOTween.Sequence();
            sequence.SetId("UI");
            // RequireComponent ensures GetComponent finds a CanvasGroup. The fade runs from the
            // current alpha to 1.
            sequence.Append(GetComponent<CanvasGroup>().DOFade(1f, duration));
            return sequence;
        }

        public virtual Sequence HideAnimated(float duration = 0.2f)
        {
            var sequence = DOTween.Sequence();
            sequence.SetId("UI");
            sequence.Append(GetComponent<CanvasGroup>().DOFade(0f, duration));
            return sequence;
        }

        private void OnSecondElapsedEvent(IMessageBusEvent eventData)
        {
            // activeInHierarchy is also false when a parent is inactive, so a page inside a hidden
            // menu gets no ticks.
            if (gameObject.activeInHierarchy)
                OnSecondElapsed();
        }

        protected virtual void InitializeInternal() { }
        protected virtual void SubscribeToEventsInternal() { }
        protected virtual void UnSubscribeToEventsInternal() { }
        protected virtual void OnSecondElapsed() { }
    }
}
