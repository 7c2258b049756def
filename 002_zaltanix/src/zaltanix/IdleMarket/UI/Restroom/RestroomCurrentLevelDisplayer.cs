/*
 * Fills the restroom's current-level panel from a GeneratorModel: the level text and progress
 * slider, the max level caption, the processing time, client capacity against its maximum, queue
 * capacity, and a rating from the market system's shop rating. Each Show rewrites every label from
 * the model, so callers redisplay after any change that affects these values.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Sliders;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Restroom
{
    public class RestroomCurrentLevelDisplayer : DisplayerBase<GeneratorModel>
    {
        [SerializeField] private TextMeshProUGUI _levelLabel;
        [SerializeField] private MarketSlider _targetLevelSlider;
        [SerializeField] private ParticleSystem _productLevelUpFx;
        
        [SerializeField] private TextMeshProUGUI _ratingLabel;
        [SerializeField] private TextMeshProUGUI _maxLevel;
        [SerializeField] private Slider _ratingSlider;
        
        [Header("Stats")]
        [SerializeField] private TextMeshProUGUI _clientsCapacityLabel;
        [SerializeField] private TextMeshProUGUI _queueCapacityLabel;
        [SerializeField] private TextMeshProUGUI _processingValueLabel;
        
        [Inject] private AudioSystem _audioSystem;
        [Inject] private MarketSystem _marketSystem;
        [Inject] protected IAssetProvider AssetsProvider { get; private set; }

        private GeneratorModel _previousModel;
        
        /// <summary>
        /// The capacity counts come from the base model field, not from the element passed to
        /// ShowInternal.
        /// </summary>
        private int ClientsCapacity => model.TotalEmployees;
        private int MaxClientsCapacity => model.MaxEmployees;

        #region DISPLAYER INLINE
        protected override void ShowInternal(GeneratorModel element)
        {
            _levelLabel.text = element.level.ToString();
            // Both operands are cast to float so the ratio is fractional: level 5 of 20 gives
            // 0.25, where integer division would give 0.
            _targetLevelSlider.value = (float)element.level/ (float)element.MaxLevel;
            _maxLevel.text = Language.Get("LEVEL", "UI") + " " + element.MaxLevel;

            var timeUnit = Language.Get("CM_PER_MIN_DECIMAL2", "COMMON");
            var WCValue = element.CalculateWCDuration();

            // Checks if time needs second / min precision
            if (WCValue < 60)
            {
                // Shows time as seconds
                var extendedUnit = TimeExtensionsUtil.GetTimeUnitShortName(0, TIME_UNIT.SECONDS);
                // Under a minute the value keeps up to two decimals: 12.5 shows as "12.5" and 12.0
                // as "12", followed by the short seconds unit.
                _processingValueLabel.text = string.Format("{0:0.##}{1}", WCValue, extendedUnit);
            }
            else
            {
                // From 60 up, the fraction is truncated and the seconds value is formatted as a
                // short readable time, using units from seconds to days.
                _processingValueLabel.text = ((int)WCValue).ToShortReadableTime(-1, TIME_UNIT.SECONDS, TIME_UNIT.DAYS);
            }
         
            // "N0" adds group separators and no decimals: 1500 of 2000 reads "1,500/2,000" in an
            // English culture.
            _clientsCapacityLabel.text = ClientsCapacity.ToString("N0") + "/" + MaxClientsCapacity.ToString("N0");
            _queueCapacityLabel.text = model.MaxQueue.ToString("N0");
            
            RefreshRating(element);
            _previousModel = element;
        }

        private void RefreshRating(GeneratorModel element)
        {
            var rating = _marketSystem.ShopRatingSystem.CalculateRating(element);

            // The label and the slider are each optional and are updated only when assigned.
            if (_ratingLabel != null)
            {
                _ratingLabel.text = rating.ToString();
            }
            
            if(_ratingSlider != null)
                _ratingSlider.value = rating;
        }
        #endregion
    }
}
