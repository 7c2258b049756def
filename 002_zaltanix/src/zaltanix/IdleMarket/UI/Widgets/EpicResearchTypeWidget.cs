/*
 * Fills one tier summary row from a tier number and an amount. The tier selects a colour from the
 * colour library, a localised title and an icon. The amount is shown as a count prefixed with x.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class EpicResearchTypeWidget : MonoBehaviour
    {
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private IColorLibrary _colorLibrary;

        [SerializeField] private TextMeshProUGUI _titleLabel;
        [SerializeField] private TextMeshProUGUI _amountLabel;
        [SerializeField] private Image _separator;
        [SerializeField] private Image _icon;

        public void SetValues(int tier, int amount)
        {
            Color associatedColor = _colorLibrary.GetAssociatedColor("premium_research_widget_tier_" + tier);
            
            // Icon names are one-based while the colour and text keys are zero-based: tier 0 loads
            // icon_figure_tier_1.
            _icon.sprite = _assetProvider.ProvideResourceByName<Sprite>("icon_figure_tier_" + (tier + 1));
            
            // The separator and the title are optional in the prefab and are skipped when
            // unassigned. The icon and the amount label are always written.
            if (_separator != null)
            {
                _separator.color = associatedColor;
            }
           
            if (_titleLabel != null)
            {
                _titleLabel.color = associatedColor;
                _titleLabel.text = Language.Get("UI_PREMIUM_RESEARCH_TIER_" + tier, "UI");
            }

            _amountLabel.text = "x" + amount;
        }
    }
}
