/*
 * Finds the Strip components under a container, colours them alternately by index, and builds
 * DOTween sequences that expand or shrink them all at once. Initialize must run first, because
 * SetColors, Expand and Shrink all read the strip array it caches.
 */
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class BackgroundStrips : MonoBehaviour
    {
        [Header("References")]
        [SerializeField] private Transform _headerStripsContainer;

        [Header("Parameters")]
        public Color evenColor;
        public Color oddColor;

        private Strip[] _strips;

        public void Initialize()
        {
            // The array follows hierarchy order, so the even/odd colouring follows sibling order,
            // and the first strip (index 0) takes evenColor.
            _strips = _headerStripsContainer.GetComponentsInChildren<Strip>();

            for (var i = 0; i < _strips.Length; i++)
            {
                _strips[i].Initialize();
                _strips[i].color = i % 2 == 0 ? evenColor : oddColor;
            }
            
            foreach (var strip in _strips)
            {
                strip.Initialize();
            }
        }

        public void SetColors(Color evenColor, Color oddColor)
        {
            this.evenColor = evenColor;
            this.oddColor = oddColor;

            for (var i = 0; i < _strips.Length; i++)
            {
                _strips[i].color = i % 2 == 0 ? evenColor : oddColor;
            }
        }
        
        public Sequence Expand(float height, float duration = 0.2f)
        {
            var sequence = DOTween.Sequence();
            
            for (var i = 0; i < _strips.Length; i++)
            {
                // Recolouring here picks up any direct edits to the public colour fields since the
                // last call.
                _strips[i].color = i % 2 == 0 ? evenColor : oddColor;
                // Every tween is inserted at time 0, so the strips animate in parallel and the
                // sequence lasts as long as the longest one.
                sequence.Insert(0, _strips[i].Expand(height, duration));
            }

            return sequence;
        }
        
        public Sequence Shrink(float height, float duration = 0.2f)
        {
            var sequence = DOTween.Sequence();
            
            for (var i = _strips.Length - 1; i >= 0; i--)
            {
                _strips[i].color = i % 2 == 0 ? evenColor : oddColor;
                sequence.Insert(0, _strips[i].Shrink(height, duration));
            }

            return sequence;
        }
    }
}
