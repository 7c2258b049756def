/*
 * Shows how much video multiplier time is left and how much one more video adds, and turns a
 * watched video into more multiplier time. The video button's listener is added and removed
 * through the base menu's subscribe hooks. The reward is applied inside the video callback, once
 * the result is known.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.UI.Buttons;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// The x2 tab: each video watched adds the video power-up time (capped by GameplaySystem) and
    /// stamps the time of the last video reward.
    /// </summary>
    public class MultiplierMenu : MarketMenu
    {
        [Inject] private GameplaySystem _gameplaySystem;
        [Inject(Id = "localplayer")] private UserModel _userModel;

        [SerializeField] private CanvasGroup _headerArea;
        [SerializeField] private CanvasGroup _contentArea;
        [SerializeField] private TextMeshProUGUI _timeLeftLabel;
        [SerializeField] private TextMeshProUGUI _durationLabel;
        [SerializeField] private MarketButton _videoButton;

        protected override void Refresh()
        {
            base.Refresh();

            // Time left can be negative once the multiplier has run out, so it is clamped: -12
            // seconds shows as zero rather than a negative time.
            _timeLeftLabel.text = Mathf.Max(0, _gameplaySystem.GetVideoMultiplierTimeLeft()).ToShortReadableTime();
            _durationLabel.text = "+" + _gameplaySystem.GetVideoBonusDuration().ToShortReadableTime();
        }

        protected override void SubscribeToEventsInternal()
        {
            _videoButton.onClick.AddListener(OnVideoButtonClick);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _videoButton.onClick.RemoveListener(OnVideoButtonClick);
        }

        private void OnVideoButtonClick()
        {
            VideoUtil.Instance.PlayVideo(VideoType.Normal_BOOSTERS, isWatched =>
            {
                // With isWatched false, the multiplier time, the reward stamp and the labels all
                // stay as they were.
                if (isWatched)
                {
                    _gameplaySystem.AddVideoPowerUp();
                    _userModel.SetVideoRewardTime();
                    // Runs after both updates so the time left label reads the newly added time.
                    Refresh();
                }
            });
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
        {
            return UIAnimations.ShowMenu(_headerArea, new CanvasGroup[] { _contentArea }, duration);
        }

        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
        {
            return UIAnimations.HideMenu(_headerArea, new CanvasGroup[] { _contentArea }, duration);
        }
    }
}
