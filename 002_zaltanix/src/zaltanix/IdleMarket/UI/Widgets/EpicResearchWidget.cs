/*
 * Drives one upgradable research card from a UDataResearch record rather than the base class's
 * premium models. Init parses the record's type string into eResearchType and calls Refresh.
 * Refresh reads the current level and price from DataManager, hides the card while its shop is
 * unbuilt, toggles the completed and in-progress objects, and redraws the labels.
 * OnUpgradeButtonClick asks DataManager to pay for a level. On success it updates the research
 * controller, this card and the caller's callback, then plays particles.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.PremiumResearch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Widgets {
    public class EpicResearchWidget : EpicResearchWidgetBase {
        [Inject] private AudioSystem _audioSystem;
        [Inject] private PremiumResearchController _researchController;

        [SerializeField] private Image _figureIcon;
        [SerializeField] private Material _grayMaterial;
        [SerializeField] private Material _uiMaterial;
        [SerializeField] private ParticleSystem _sliderParticle;
        [SerializeField] private ParticleSystem _completedParticle;
        [SerializeField] private GameObject _completedObject;
        [SerializeField] private GameObject _inProgressObject;
        [SerializeField] private TextMeshProUGUI _descLabel;
        /// <summary>
        /// Shows the price of the next level and is given researchPay on each RefreshData.
        /// </summary>
        [SerializeField] private PayConfig payConfig;
        [SerializeField] private string _soundName = "ui_button_click";

        /// <summary>
        /// Record set by Init. RefreshData falls back to a zero display while it is null.
        /// </summary>
        private UDataResearch researchData;
        /// <summary>
        /// Level and price are cached by Refresh. The click handler and the display read these
        /// cached values, so they are only current after Refresh has run.
        /// </summary>
        private int researchLevel;
        private UPayItem researchPay;
        /// <summary>
        /// Parsed once in Init and used to choose how GetDescriptionValue and GetProgressValue
        /// format numbers.
        /// </summary>
        private PremiumResearch.eResearchType researchType;
        private System.Action _onPurchaseCompleted;

        public void Init(UDataResearch researchData) {
            this.researchData = researchData;
            // Enum.Parse throws if the type string matches no eResearchType name, so Init fails
            // for unknown types.
            this.researchType = (PremiumResearch.eResearchType)System.Enum.Parse(typeof(PremiumResearch.eResearchType), 
                researchData.type);

            // Refresh and the click handler dereference researchData, so Init has to run before
            // either of them.
            Refresh();
        }
        
        public void Refresh() {
            researchLevel = DataManager.GetLevel(researchData.id, 0);
            researchPay = DataManager.GetPayLevel(researchData.id);
            
            // Research tied to a shop is visible only once that shop is built. For "none", meaning
            // no shop, the active state is left alone.
            if (researchData.shop != "none")
            {
                gameObject.SetActive(_marketSystem.IsShopBuilt(researchData.shop));
            }

            // A level at or above max_level counts as completed, for example level 10 with
            // max_level 10.
            if (researchLevel >= researchData.max_level) {
                SetAsCompleted();
            }
            else {
                SetAsInProgress();
            }
            // RefreshData runs last so the labels use the level and price just loaded.
            RefreshData();
        }

        /// <summary>
        /// Replaces any earlier callback. It is invoked after each successful upgrade.
        /// </summary>
        public void SetPurchaseCallback(System.Action callback)
        {
            _onPurchaseCompleted = callback;
        }
        
        protected void PlaySound() {
            _audioSystem.Play(_soundName);
        }

        public void OnUpgradeButtonClick() {
            PlaySound();
            // Checks the cached level again, so clicking a completed card only logs and returns
            // without paying.
            if (researchLevel >= researchData.max_level) {
                DortanorLog.Log("已经最高级", researchData.id, researchLevel, researchData.max_level);
                return;
            }
            // The payment result arrives through the callback. A false result shows the
            // currency-empty tip and changes nothing else.
            DataManager.PayLevel(researchData.id, (isSuc) => {
                if (isSuc) {
                    // The order matters. The controller is updated with the research first, then
                    // Refresh reloads level and price. Only after that is the caller notified, so
                    // listeners see the updated card.
                    _researchController.RefreshResearch(researchData);
                    Refresh();
                    _onPurchaseCompleted();
                    if (_sliderParticle) {
                        _sliderParticle.Play();
                    }

                    // researchLevel is the value Refresh just reloaded, so the completion burst
                    // plays on the purchase that brings the level exactly to max_level.
                    if (researchLevel == researchData.max_level && _completedParticle) {
                        _completedParticle.Play();
                    }
                } else {
                    TipUtil.Show("UI_CURRENCY_EMPTY");
                }
            });
        }
        
        protected override void SetColorsAsNotPurchased() {
            base.SetColorsAsNotPurchased();
        }

        protected override void SetColorsAsPurchased() {
            base.SetColorsAsPurchased();
        }

        private void SetAsCompleted() {
            if (_completedObject) {
                _completedObject.SetActive(true);
            }

            if (_inProgressObject) {
                _inProgressObject.SetActive(false);
            }
        }
        
        private void SetAsInProgress() {
            if (_completedObject) {
                _completedObject.SetActive(false);
            }

            if (_inProgressObject) {
                _inProgressObject.SetActive(true);
            }
        }

        /// <summary>
        /// Replaces the base drawing entirely. It draws from the UDataResearch record rather than
        /// from the premium static and dynamic models.
        /// </summary>
        protected override void RefreshData() {
            // Without a record it shows zeros and the locked circle colour, and leaves title,
            // description, price and icon as they were.
            if (researchData == null) {
                _slider.value = 0;
                _progressLabel.text = "0";
                _levelValueLabel.text = "0";
                _levelCircle.color = _colorLibrary.GetAssociatedColor("LockedLevelCircleCollection");
                return;
            }

            // The fill fraction is level over max_level: level 3 of 10 gives 0.3.
            _slider.value = (float)researchLevel / researchData.max_level;            

            _progressLabel.text = GetProgressValue();
            _levelValueLabel.text = researchLevel.ToString();

            payConfig.SetPay(researchPay);

            _titleLabel.text = Language.Get(researchData.key.ToUpper(), "RESEARCHES");

            // The format key comes from the enum name, for example CLIENTS_SPEED_DESC. {0}
            // receives GetDescriptionValue and {1} the lower-case shop name or an empty string.
            string descriptionFormat = Language.Get(researchType + "_DESC", "RESEARCHES");
            string shopText = "";
            if (researchData.shop != "none")
            {
                shopText = Language.Get(researchData.shop, "SHOPS").ToLower();
            }

            if (_descLabel)
            {
                _descLabel.text = string.Format(descriptionFormat, GetDescriptionValue(), shopText);
            }
            

            _figureIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(researchData.icon);
        }

        /// <summary>
        /// Formats the per-level bonus for the description. MAX_VIDEO_POWER_UP is divided by 60 and
        /// floored, so 180 shows 3. VIDEO_POWER_UP is floored as it is. The multiplier types are
        /// shown as percentages, so 0.05 shows 5. Unlisted types log an error and return an empty
        /// string.
        /// </summary>
        private string GetDescriptionValue()
        {
            switch (researchType)
            {
                case eResearchType.MAX_VIDEO_POWER_UP:
                    return Mathf.Floor(researchData.bonus_per_level / 60f).ToString();
                
                case eResearchType.VIDEO_POWER_UP:
                    return Mathf.Floor(researchData.bonus_per_level).ToString();
                
                case eResearchType.CLIENTS_SPEED:
                case eResearchType.SHOP_SPEED_MULT:
                case eResearchType.CASHIER_SPEED_MULT:    
                case eResearchType.FAMILY_MULT:
                case eResearchType.SALARY_COST_MULT:
                case eResearchType.CASHIER_COST_MULT:
                case eResearchType.EVOLUTION_MULT:
                case eResearchType.SHOP_COST_MULT:
                case eResearchType.VIP_REWARD_BONUS_MULT:
                case eResearchType.GENERAL_MANAGER:
                case eResearchType.QUALITY_SEAL:
                case eResearchType.SHOP_EARNING_MULT:
                case eResearchType.EMPLOYEE_COST_MULT:
                case eResearchType.EVOLUTION_COST_MULT:
                case eResearchType.PROFITS_MULT:
                case eResearchType.MONEY_VAN_MULT:
                case eResearchType.OFFLINE_DURATION:
                    return (researchData.bonus_per_level * 100).ToString();
                
                default:
                    Debug.LogError("GetDescriptionValue not defined for the type " + researchData.type);
                    return "";
            }
        }

        private string GetProgressValue() {
            var progress = researchLevel * researchData.bonus_per_level;
            switch (researchType) {
                case PremiumResearch.eResearchType.MAX_VIDEO_POWER_UP:
                    return "+" + ((int)Mathf.Floor(progress)).ToShortReadableTime();
                
                case PremiumResearch.eResearchType.VIDEO_POWER_UP:
                    return "+" + Mathf.RoundToInt(progress).ToDotSeparated();
                
                case PremiumResearch.eResearchType.CLIENTS_SPEED:
                case PremiumResearch.eResearchType.SHOP_SPEED_MULT:
                case PremiumResearch.eResearchType.CASHIER_SPEED_MULT:    
                case PremiumResearch.eResearchType.FAMILY_MULT:
                case PremiumResearch.eResearchType.SALARY_COST_MULT:
                case PremiumResearch.eResearchType.CASHIER_COST_MULT:
                case PremiumResearch.eResearchType.EVOLUTION_MULT:
                case PremiumResearch.eResearchType.SHOP_COST_MULT:
                case PremiumResearch.eResearchType.VIP_REWARD_BONUS_MULT:
                case PremiumResearch.eResearchType.GENERAL_MANAGER:
                case PremiumResearch.eResearchType.QUALITY_SEAL:
                case PremiumResearch.eResearchType.SHOP_EARNING_MULT:
                case PremiumResearch.eResearchType.EMPLOYEE_COST_MULT:
                case PremiumResearch.eResearchType.EVOLUTION_COST_MULT:
                case PremiumResearch.eResearchType.PROFITS_MULT:
                case PremiumResearch.eResearchType.MONEY_VAN_MULT:
                case PremiumResearch.eResearchType.OFFLINE_DURATION:
                    return "+" + (progress * 100f).ToDotSeparated("0.0") + "%";
                
                default:
                    DortanorLog.Error("GetProgressValue not defined for the type " + researchData.type);
                    return "";
            }
        }
    }
}
