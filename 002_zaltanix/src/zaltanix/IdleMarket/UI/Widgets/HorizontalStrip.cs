/*
 * Animates a strip along its width with DOTween. Expand and Shrink each build a sequence that
 * tweens the body's size delta to the given width while keeping the original height. When the
 * strip has an end piece, that piece's anchor is moved at the same time. Expand eases the body
 * with OutBack and moves the end down by its height, and Shrink returns the end to zero.
 */
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class HorizontalStrip : Strip
    {
        public override Sequence Expand(float size, float duration = 0.2F)
        {   
            Sequence sequence = DOTween.Sequence();
            Vector2 toValue = new Vector2(size, _originalHeight);
            
            sequence.Append(_bodyRect.DOSizeDelta(toValue, duration).SetEase(Ease.OutBack));
            
            if (HasEnd)
            {
                // Join runs the end tween alongside the body tween rather than after it.
                sequence.Join(_endRect.DOAnchorPos(new Vector2(0, -_endHeight), duration));
            }

            return sequence;
        }

        public override Sequence Shrink(float size, float duration = 0.2F)
        {
            Sequence sequence = DOTween.Sequence();
            Vector2 toValue = new Vector2(size, _originalHeight);
            
            sequence.Append(_bodyRect.DOSizeDelta(toValue, duration));
            
            if (HasEnd)
            {
                sequence.Join(_endRect.DOAnchorPos(new Vector2(0, 0), duration));
            }

            return sequence;
        }
    }
}
