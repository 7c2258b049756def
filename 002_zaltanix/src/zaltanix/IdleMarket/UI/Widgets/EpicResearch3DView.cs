/*
 * Extends the base research widget so the card also drives a 3D research camera. RefreshData fills
 * the base fields first. It then sets the bonus text, the next-level caption, and the tier label
 * and colour. Last, it asks the camera to show the research. Dispose hides the camera again.
 */
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.PremiumResearch;
using Zenject;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UTools;
using Zaltanix.IdleMarket.Utils;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class EpicResearch3DView : EpicResearchWidgetBase
    {
        [Inject]
        private EpicResearchCamera _epicResearchCamera;
        
        [SerializeField] private TextMeshProUGUI _levelValueOnSliderLabel;
        [SerializeField] private TextMeshProUGUI _rarityLabel;
        
        protected override void RefreshData()
        {
            base.RefreshData();
            // A missing dynamic model counts as level 0, so the bonus text and caption still
            // render for research the player does not own.
            var level = _dynamicModel != null ? _dynamicModel.level : 0;
            _bonusLabel.text = _staticModel.GetDescriptionBonus(level);
            
            var levelString = Language.Get("UI_PARKING_LEVEL", "UI");
            // With five TokensNeeded entries, level 2 shows level 3. Level 4 or higher counts as
            // max and shows the max text instead of a number.
            var nextLevel = Mathf.Clamp(level + 1, 0, _staticModel.TokensNeeded.Length - 1);
            var levelValueOnSlider = Language.Get("UI_MAX", "UI");
            bool isMaxLevel = level >= _staticModel.TokensNeeded.Length - 1;
            _levelValueOnSliderLabel.text = string.Format(levelString, 
                isMaxLevel ? levelValueOnSlider : nextLevel.ToString());
            
            // Tier is clamped to 0..3, so the localisation key and the colour key always name one
            // of four entries.
            var tier = Mathf.Clamp(_staticModel.tier, 0, 3);
            
            _rarityLabel.text = Language.Get("UI_TIER_" + tier, "UI");
            _rarityLabel.color = _colorLibrary.GetAssociatedColor("premium_research_widget_tier_" + tier);
            
            
            // Passes the research id together with whether the level is zero.
            _epicResearchCamera.Show(_staticModel.id, level == 0);
        }

        public void Dispose()
        {
            _epicResearchCamera.Hide();
        }
    }
}
