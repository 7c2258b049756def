/*
 * Shows one premium research's title, type, description and icon from its static model. It can
 * also show a gained amount. The two-argument RefreshData fills the shared fields first, then
 * writes the amount as a plus-prefixed number.
 */
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.Core.Game.AssetsProviders;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class EpicResearchView : MonoBehaviour
    {
        [Inject] private IAssetProvider _assetProvider;

        [SerializeField] private TextMeshProUGUI _amountLabel;
        [SerializeField] private Image _icon;

        [SerializeField] private TextMeshProUGUI _titleLabel;
        [SerializeField] private TextMeshProUGUI _typeLabel;
        [SerializeField] private TextMeshProUGUI _descLabel;

        public void RefreshData(PremiumResearchStaticModel staticModel, int amount)
        {
            RefreshData(staticModel);
            
            _amountLabel.text = "+" + amount;
        }

        public void RefreshData(PremiumResearchStaticModel staticModel)
        {
            // A null model leaves title, type, description and icon unchanged. The amount overload
            // still writes its amount in that case.
            if (staticModel != null)
            {
                string id = staticModel.id.ToUpper();
                _titleLabel.text = Language.Get(id, "RESEARCHES");
                _typeLabel.text = Language.Get(id + "_TYPE", "RESEARCHES");
                
                // The description format receives the bonus as {0} and the shop name as {1}. A
                // bonus_per_level of 0.05 becomes 5. Research tied to no shop ("none") passes an
                // empty string.
                string descriptionFormat = Language.Get(staticModel.type + "_DESC", "RESEARCHES");
                string shopText = "";
                if (staticModel.shop != "none")
                {
                    shopText = Language.Get(staticModel.shop, "SHOPS").ToLower();
                }

                _descLabel.text = string.Format(descriptionFormat, staticModel.bonus_per_level * 100, shopText);
                
                _icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(staticModel.icon);
            }
        }
    }
}
