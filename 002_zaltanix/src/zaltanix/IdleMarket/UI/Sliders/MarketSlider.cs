/*
 * Wraps a Unity Slider so that raising its value through the value property plays an optional
 * particle effect; lowering it or setting the same value only updates the slider.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.UI.Sliders
{
    [RequireComponent(typeof(Slider))]
    public class MarketSlider : MonoBehaviour
    {
        [SerializeField]
        private Slider                _slider             = null;
        [SerializeField]
        private ParticleSystem        _onValueChangedFx   = null;

        public          bool          interacable         => _slider.interactable;

        public          float         value
        {
            get
            {
                return _slider.value;
            }
            set
            {
                // The comparison runs before assigning: going from 0.4 to 0.6 plays the effect,
                // going from 0.6 to 0.4 does not.
                if (value > _slider.value)
                {
                    OnValueChanged(value);
                }

                _slider.value = value;
            }
        }

        protected virtual void OnValueChanged(float value)
        {
            if (_onValueChangedFx != null)
            {
                _onValueChangedFx.Play();
            }
        }
    }
}
