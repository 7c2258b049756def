/*
 * Animates one page dot by scaling its _activeIndicator image: AsActive grows it to full size with
 * an OutBack overshoot, and AsInactive shrinks it to zero. Both return their "UI"-tagged sequence
 * so callers can chain it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.UI.Pagination
{
    public class PaginationIndicatorNode : MonoBehaviour
    {
        [SerializeField]
        private Image _activeIndicator;

        public Sequence AsActive(float duration = 0.4f)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.SetId("UI");
            sequence.Append(_activeIndicator.transform.DOScale(1f, duration).SetEase(Ease.OutBack));
            return sequence;
        }

        public Sequence AsInactive(float duration = 0.4f)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.SetId("UI");
            sequence.Append(_activeIndicator.transform.DOScale(0f, duration));
            return sequence;
        }
    }
}
