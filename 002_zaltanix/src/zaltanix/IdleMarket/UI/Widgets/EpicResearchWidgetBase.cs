/*
 * Base for research cards that read a premium research from two models. The static model is looked
 * up by template id. The local player's dynamic model, present once the research is owned, holds
 * level and tokens. SetResearch picks both models and RefreshModels re-runs it for the current
 * static id. RefreshVisuals sets the bonus colour by ownership, then calls the overridable
 * RefreshData. Nothing is drawn until SetResearch has found a static model.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.PremiumResearch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class EpicResearchWidgetBase : MonoBehaviour
    {
        [Inject] protected IColorLibrary _colorLibrary;
        [Inject] protected IAssetProvider _assetProvider;
        [Inject] protected MarketGameStaticModel _marketGameStaticModel;
        /// <summary>
        /// This is the player's model bound under the "localplayer" id. Absence from its
        /// premiumResearches dictionary is treated as not purchased.
        /// </summary>
        [Inject(Id = "localplayer")] protected MarketGameDynamicModel _marketGameDynamicModel;
        [Inject] protected MarketSystem _marketSystem;
        [SerializeField] protected Image _levelCircle;
        [SerializeField] protected TextMeshProUGUI _levelValueLabel;
        
        [SerializeField]
        [DortanorInspectorLabel("进度条文本组件")]
        protected TextMeshProUGUI _progressLabel;
        [SerializeField] protected TextMeshProUGUI _titleLabel;
        [SerializeField] protected TextMeshProUGUI _bonusLabel;
        [SerializeField] protected Image _bonusIcon;
        [SerializeField] protected Slider _slider;

        protected PremiumResearchStaticModel _staticModel;
        protected PremiumResearchDynamicModel _dynamicModel;

        /// <summary>
        /// An id found in the player's dictionary resolves its static model through that entry's
        /// templateId. Otherwise the id itself is used as the template id and the dynamic model is
        /// cleared.
        /// </summary>
        public void SetResearch(string id)
        {
            if (_marketGameDynamicModel.premiumResearches.ContainsKey(id))
            {
                _dynamicModel = _marketGameDynamicModel.premiumResearches[id];
                SetStaticModel(_dynamicModel.templateId);
            }
            else
            {
                _dynamicModel = null;
                SetStaticModel(id);
            }
        }

        /// <summary>
        /// Re-runs SetResearch with the static model's id, so a dynamic entry stored under that id
        /// is picked up, or dropped if it is gone.
        /// </summary>
        public void RefreshModels()
        {
            if (_staticModel != null)
            {
                SetResearch(_staticModel.id);
            }
        }
        
        public virtual void RefreshVisuals()
        {
            if (_staticModel != null)
            {
                if (_dynamicModel == null)
                {
                    SetColorsAsNotPurchased();
                }
                else
                {
                    SetColorsAsPurchased();   
                }

                RefreshData();
            }
        }

        /// <summary>
        /// A missing template only logs an error and leaves _staticModel null. RefreshVisuals and
        /// RefreshData then do nothing.
        /// </summary>
        void SetStaticModel(string templateID)
        {
            _staticModel = _marketGameStaticModel.GetResearch(templateID);
            if (_staticModel == null)
            {
                Debug.LogError("Static research doesn't exist: " + templateID);
            }
        }

        protected virtual void RefreshData()
        {
            if (_staticModel != null)
            {
                if (_dynamicModel == null)
                {
                    _slider.value = 0;
                    // Unowned research shows progress towards the first level, for example 0/10
                    // when TokensNeeded[0] is 10.
                    var tokenNeeded = _staticModel.TokensNeeded[0];
                    _progressLabel.text = "0/" + tokenNeeded;
                    _levelValueLabel.text = "0";
                    _levelCircle.color = _colorLibrary.GetAssociatedColor("LockedLevelCircleCollection");
                }
                else
                {
                    int value = _dynamicModel.tokens;
                    // The level is clamped so that a level past the table end reads the last entry
                    // instead of overrunning the array. The level label still shows the unclamped
                    // level.
                    int level = Mathf.Clamp(_dynamicModel.level, 0, _staticModel.TokensNeeded.Length - 1);
                    var tokenNeeded = _staticModel.TokensNeeded[level];
                    
                    // With 30 tokens and 40 needed, the slider sits at 0.75 and the label reads
                    // 30/40.
                    _slider.value = (float)value / (float)tokenNeeded;
                    _progressLabel.text = value + "/" + (int)tokenNeeded;
                    _levelValueLabel.text = _dynamicModel.level.ToString();
                    _levelCircle.color = _colorLibrary.GetAssociatedColor("UnlockedLevelCircleCollection");
                }

                var id = _staticModel.id.ToUpper();
                _titleLabel.text = Language.Get(id, "RESEARCHES");
                
                _bonusIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(_staticModel.bonus_icon);
            }
        }
     
        /// <summary>
        /// RefreshVisuals chooses between these colour hooks by ownership, and subclasses may
        /// extend them.
        /// </summary>
        protected virtual void SetColorsAsNotPurchased()
        {
            _bonusLabel.color = _colorLibrary.GetAssociatedColor("EpicResearchWidgetBonusColorNotPurchased");
        }
        
        protected virtual void SetColorsAsPurchased()
        {
            _bonusLabel.color = _colorLibrary.GetAssociatedColor("EpicResearchWidgetBonusColorPurchased");
        }
    }
}
