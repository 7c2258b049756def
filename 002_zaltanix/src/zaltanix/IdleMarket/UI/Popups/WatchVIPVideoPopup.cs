using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.VIP;
using zaltanix.video;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Popups
{
    /// <summary>
    /// Offer shown when a VIP visitor is clicked: watching a video pays the gems or money set with
    /// RewardGems or RewardMoney.
    /// </summary>
    public class WatchVIPVideoPopup : MarketPopup
    {
        [SerializeField] private MarketButton _watchVideoButton;
        [SerializeField] private TextMeshProUGUI _rewardLabel;
        [SerializeField] private GameObject _gemsIcon;
        [SerializeField] private GameObject _moneyIcon;

        [Inject] private UISystem _uiSystem;
        [Inject] private VIPSystem _vipSystem;
        [Inject] private VideoAdSystem _videoAdSystem;

        private int _gemsReward;
        private double _moneyReward;

        public void RewardGems(int amount)
        {
            _gemsReward = amount;
            _moneyReward = 0;
            _rewardLabel.text = amount.ToDotSeparated();
            _gemsIcon.SetActive(true);
            _moneyIcon.SetActive(false);
        }

        /// <summary>
        /// The money is worked out now from the market's production, so the amount shown is the
        /// amount paid.
        /// </summary>
        public void RewardMoney(float multiplier)
        {
            _gemsReward = 0;
            _moneyReward = _vipSystem.CalculateMoneyReward(multiplier);
            _rewardLabel.text = _moneyReward.ToShortUnitWithUnits();
            _gemsIcon.SetActive(false);
            _moneyIcon.SetActive(true);
        }

        protected override void SubscribeToEventsInternal()
        {
            _watchVideoButton.onClick.AddListener(OnWatchVideoButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _watchVideoButton.onClick.RemoveListener(OnWatchVideoButtonClicked);
        }

        private void OnWatchVideoButtonClicked()
        {
            _videoAdSystem.ShowVideo("VIP", watched =>
            {
                _uiSystem.Popups.HideCurrentPopup();
                if (!watched)
                    return;

                if (_gemsReward > 0)
                {
                    _uiSystem.Effects.ShowGemsExplosion();
                    _uiSystem.Effects.AddGemsAnimated(_gemsReward, Vector2.zero);
                }
                else
                {
                    _uiSystem.Effects.ShowMoneyExplosion();
                    _uiSystem.Effects.AddMoneyAnimated(_moneyReward, Vector2.zero);
                }
            });
        }
    }
}
