using zaltanix.video;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.UI.Buttons;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.VIP
{
  /// <summary>
  /// Offers the VIP reward for a rewarded video. After the video the VIP system pays the reward and
  /// the airship leaves; closing the popup sends it away unpaid.
  /// </summary>
  public class WatchVIPVideoPopup : MarketPopup
  {
    [UnityEngine.SerializeField, Sirenix.OdinInspector.TabGroup("Buttons")]
    private MarketButton WatchVideoButton;
    [UnityEngine.SerializeField, Sirenix.OdinInspector.TabGroup("Labels")]
    private TextMeshProUGUI RewardLabel;

    [UnityEngine.SerializeField] private GameObject _gemsIcon;
    [UnityEngine.SerializeField] private GameObject _moneyIcon;

    [Inject]
    protected VIPSystem VIPSystem { get; private set; }
    [Inject]
    protected VideoAdSystem VideoAdSystem { get; private set; }
    [Inject]
    protected UISystem UISystem { get; private set; }

    private bool _hasWatchedVideo;

    public void RewardGems(int gems)
    {
      _hasWatchedVideo = false;
      RewardLabel.text = gems.ToString("N0");
      _gemsIcon.SetActive(true);
      _moneyIcon.SetActive(false);
    }

    /// <summary>
    /// The amount shown is the multiplier times the current production, as the VIP system pays it.
    /// </summary>
    public void RewardMoney(float multiplier)
    {
      _hasWatchedVideo = false;
      RewardLabel.text = VIPSystem.CalculateMoneyReward(multiplier).ToString("N0");
      _gemsIcon.SetActive(false);
      _moneyIcon.SetActive(true);
    }

    protected override void SubscribeToEventsInternal()
    {
      WatchVideoButton.onClick.AddListener(OnWatchVideoButtonClicked);
    }

    protected override void UnSubscribeToEventsInternal()
    {
      WatchVideoButton.onClick.RemoveListener(OnWatchVideoButtonClicked);
    }

    protected override void OnCloseButtonClickedInternal()
    {
      // Declining the video gives the reward up and frees the VIP zone for the next airship.
      if (!_hasWatchedVideo) VIPSystem.MakeHelicopterLeave();
    }

    private void OnWatchVideoButtonClicked()
    {
      VideoAdSystem.ShowVideo("VIP_CAR", OnVideoShown);
    }

    /// <summary>
    /// A video that was not shown to its end pays nothing and leaves the popup open.
    /// </summary>
    private void OnVideoShown(bool watched)
    {
      if (!watched) return;

      _hasWatchedVideo = true;
      VIPSystem.ClaimHelicopterReward();
      UISystem.Popups.HideCurrentPopup();
    }
  }
}
