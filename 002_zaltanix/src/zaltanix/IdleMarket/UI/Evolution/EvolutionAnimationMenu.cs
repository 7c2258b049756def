/*
 * Fades the menu in and out by tweening the alpha of a single CanvasGroup and hands the resulting
 * DOTween sequence to the MarketMenu base; it subscribes to no events.
 */
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.IdleMarket.UI.Evolution
{
    public class EvolutionAnimationMenu : MarketMenu
    {
        /// <summary>
        /// The group whose alpha both animations tween; it must be assigned in the inspector.
        /// </summary>
        [SerializeField]
        private CanvasGroup _canvasGroup;

        /// <summary>
        /// Builds a one-step sequence that raises alpha to 1 over duration, 0.2 seconds unless the
        /// caller passes another value.
        /// </summary>
        protected override Sequence ShowAnimatedInternal(float duration = 0.2F)
        {
            var sequence = DOTween.Sequence();

            sequence.Append(_canvasGroup.DOFade(1f, duration));

            return sequence;
        }

        protected override Sequence HideAnimatedInternal(float duration = 0.2F)
        {
            var sequence = DOTween.Sequence();

            sequence.Append(_canvasGroup.DOFade(0f, duration));

            return sequence;
        }

        protected override void SubscribeToEventsInternal()
        {
        }

        protected override void UnSubscribeToEventsInternal()
        {
        }
    }
}
