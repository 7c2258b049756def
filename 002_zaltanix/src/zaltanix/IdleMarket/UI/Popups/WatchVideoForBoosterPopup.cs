/*
 * A popup that offers a booster in exchange for watching a video. SetBoosterType must be called
 * before showing it: it records the booster type, rolls the reward once, and fills the title,
 * description, bonus text and icons. The watch button passes that same reward to BoostersSystem
 * and hides the popup. Closing the popup without watching tells BoostersSystem to dismiss the
 * booster.
 */
using System;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Boosters;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.UI.Buttons;
using zaltanix.ui;
using Zaltanix.Core.Game.AssetsProviders;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Popups
{
  public class WatchVideoForBoosterPopup : MarketPopup
  {
    [UnityEngine.SerializeField, Sirenix.OdinInspector.TabGroup("Buttons")]
    private MarketButton WatchVideoButton;
    [UnityEngine.SerializeField, Sirenix.OdinInspector.TabGroup("Labels")]
    private TextLocalize TitleLabel;
    [UnityEngine.SerializeField, Sirenix.OdinInspector.TabGroup("Labels")]
    private TextLocalize DescriptionLabel;
    [UnityEngine.SerializeField, Sirenix.OdinInspector.TabGroup("Labels")]
    private TextMeshProUGUI BonusDescriptionLabel;
    
    [UnityEngine.SerializeField] private Image _icon;
    [UnityEngine.SerializeField] private Image _bonusIcon;

    [Inject]
    protected BoostersSystem BoostersSystem { get; private set; }
    [Inject]
    protected MarketGameStaticModel StaticModel { get; private set; }
    [Inject]
    protected UISystem UISystem { get; private set; }
    
    [Inject]
    private IAssetProvider _assetProvider;

    protected BoosterType BoosterType { get; private set; }
    /// <summary>
    /// Rolled once per SetBoosterType call, so the number shown in the Bus bonus text is the same
    /// amount later passed to WatchVideoForBooster.
    /// </summary>
    private int _rewardAmount;
    /// <summary>
    /// Reset to false on every SetBoosterType call; it decides whether closing the popup counts as
    /// a dismissal.
    /// </summary>
    private bool _hasWatchedVideo;

    /// <summary>
    /// Booster types other than the three handled in the switch leave every key and sprite ID as an
    /// empty string.
    /// </summary>
    public void SetBoosterType(BoosterType boosterType)
    {
      //Find data in StaticModel
      var foundedBooster = StaticModel.GetBooster(boosterType.ToString().ToUpper());
      
      var titleTranslationKey = string.Empty;
      var descriptionTranslationKey = string.Empty;
      var bonusDescriptionTranslationKey = string.Empty;
      var iconSpriteID = string.Empty;
      var bonusIconSpriteID = string.Empty;
      
      BoosterType = boosterType;
      // The reward is rolled here, before the switch, because the Bus text needs the value and the
      // watch button grants this same value.
      _rewardAmount = BoostersSystem.CalculateRandomRewardAmount(boosterType);
      _hasWatchedVideo = false;

      switch (boosterType)
      {
        // For Bus, the reward is formatted with "N0", which adds group separators and no decimals,
        // so 12345 is shown as "12,345" in an English culture.
        case BoosterType.Bus:
          titleTranslationKey = "BUS_BOOSTER_TITLE";
          descriptionTranslationKey = "BUS_BOOSTER_DESCRIPTION";
          iconSpriteID = "illustration_booster_ship";
          bonusIconSpriteID = "icon_stat_visitors_mini";
          
          //Bonus Description should be dynamic so we need separate string set here
          bonusDescriptionTranslationKey = string.Format(Language.Get("BUS_BOOSTER_BONUS_DESCRIPTION", "UI"),
            _rewardAmount.ToString("N0"));
          break;
        case BoosterType.Shops:
          titleTranslationKey = "SHOPS_BOOSTER_TITLE";
          descriptionTranslationKey = "SHOPS_BOOSTER_DESCRIPTION";
          bonusDescriptionTranslationKey = Language.Get("SHOPS_BOOSTER_BONUS_DESCRIPTION", "UI");
          iconSpriteID = "illustration_booster_amusement";
          bonusIconSpriteID = "icon_stat_time_mini";
          break;
        case BoosterType.Checkouts:
          titleTranslationKey = "CHECKOUTS_BOOSTER_TITLE";
          descriptionTranslationKey = "CHECKOUTS_BOOSTER_DESCRIPTION";
          iconSpriteID = "illustration_booster_access";
          bonusIconSpriteID = "icon_stat_time_mini";
          
          //Bonus Description should be dynamic so we need separate string set here
          var cashTillBoostTime = foundedBooster.min_value;
          // Only the Checkouts case reads the StaticModel booster entry, and it uses that entry's
          // min_value as a duration.
          var cashTillBoostFormattedTime = cashTillBoostTime.ToLongReadableTime();
          bonusDescriptionTranslationKey = string.Format(Language.Get("CHECKOUTS_BOOSTER_BONUS_DESCRIPTION", "UI"),
            cashTillBoostFormattedTime);
          break;
      }

      TitleLabel.key = titleTranslationKey;
      DescriptionLabel.key = descriptionTranslationKey;
      // This variable holds finished, already-localized text rather than a key, so it is assigned
      // straight to the TextMeshPro label and is not localized again.
      BonusDescriptionLabel.text = bonusDescriptionTranslationKey;
      
      _icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(iconSpriteID);
      _bonusIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(bonusIconSpriteID);

      // The keys are assigned above first, so Localize here resolves the new title and description
      // keys.
      TitleLabel.Localize();
      DescriptionLabel.Localize();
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
      // A close after the video was watched does nothing, so the booster is only dismissed when no
      // reward was claimed.
      if (!_hasWatchedVideo) BoostersSystem.DismissBooster(BoosterType);
    }

    private void OnWatchVideoButtonClicked()
    {
      // The flag is set before the popup is hidden, so any close handling that follows sees the
      // video as watched and does not dismiss the booster.
      _hasWatchedVideo = true;
      BoostersSystem.WatchVideoForBooster(BoosterType, _rewardAmount);
      UISystem.Popups.HideCurrentPopup();
    }
  }
}
