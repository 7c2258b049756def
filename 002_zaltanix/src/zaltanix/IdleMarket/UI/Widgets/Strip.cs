/*
 * Resizable strip with an optional end cap. Initialize records the rect's original size and the
 * cap's height. Expand and Shrink then tween the height to a given size at the original width
 * while moving the cap. Initialize must run first, since both read the rects it caches.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class Strip : MonoBehaviour
    {
        [Header("References")] 
        [SerializeField] protected Image _body;
        [SerializeField] protected Image _end;

        protected RectTransform _endRect;
        protected RectTransform _bodyRect;

        protected float _originalWidth;
        protected float _originalHeight;
        protected float _endHeight;

        /// <summary>
        /// The end image is optional, and every cap step is skipped when it is unassigned.
        /// </summary>
        protected bool HasEnd => _end != null;

        protected Color _color;
        
        public Color color
        {
            get { return _color; }
            set
            {
                _color = value;
                _body.color = value;
                if (HasEnd)
                {
                    _end.color = value;
                }
            }
        }

        public void Initialize()
        {
            _bodyRect = GetComponent<RectTransform>();
            _originalWidth = _bodyRect.sizeDelta.x;
            _originalHeight = _bodyRect.sizeDelta.y;

            if (HasEnd)
            {
                _endRect = _end.GetComponent<RectTransform>();
                // The cap height sets how far Expand moves the cap, to (0, -height); Shrink
                // returns it to (0, 0).
                _endHeight = _endRect.rect.height;
            }
        }

        public virtual Sequence Expand(float size, float duration = 0.2f)
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(_bodyRect.DOSizeDelta(new Vector2(_originalWidth, size), duration).SetEase(Ease.OutBack));
            if (HasEnd)
            {
                seq.Join(_endRect.DOAnchorPos(new Vector2(0f, -_endHeight), duration));
            }

            return seq;
        }

        public virtual Sequence Shrink(float size, float duration = 0.2f)
        {
            Sequence seq = DOTween.Sequence();
            // Unlike Expand, this resize uses the default ease rather than OutBack.
            seq.Append(_bodyRect.DOSizeDelta(new Vector2(_originalWidth, size), duration));
            if (HasEnd)
            {
                seq.Join(_endRect.DOAnchorPos(new Vector2(0f, 0f), duration));
            }

            return seq;
        }
    }
}
