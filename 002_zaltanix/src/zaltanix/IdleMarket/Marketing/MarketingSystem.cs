/*
 * Runs marketing campaigns against the shared market model. A campaign is active while the stored
 * finish timestamp is after the current server time, and lastMarketingId selects which static
 * config applies. Starting a campaign, paid or free, writes both fields and posts a
 * CampaignPurchasedEvent. The getters read these fields back to derive the visitor multiplier, the
 * seconds left and the progress. Cost scales with the market's current production per second.
 */
namespace Zaltanix.IdleMarket.Marketing
{
  using Zaltanix.IdleMarket.Events;
  using Zaltanix.IdleMarket.Market;
  using Zaltanix.IdleMarket.Model;
  using Zaltanix.Messaging;
  using zaltanix.coreserver.controllers;
  using UnityEngine;
  using Zenject;

  public class MarketingSystem
  {
    [Inject]
    private GameplaySystem _gameplaySystem;

    [Inject]
    private ServerTimeController _serverTimeController;

    [Inject]
    private MarketGameStaticModel _marketStaticModel;

    [Inject]
    private IMessageBus _messageBus;

    public bool IsCampaignActive
    {
      get
      {
        int currentTimestamp = _serverTimeController.GetServerTimestamp();
        return _gameplaySystem.GetMarketModel().finishMarketingTimestamp > currentTimestamp;
      }
    }

    public float ExtraPeople
    {
      get
      {
        // The multiplier is 1 when no campaign is running. A campaign with extra_people 0.5 yields
        // 1.5.
        float extraPeopleMultiplier = 1;
        var marketingActiveModel = GetActiveMarketingModel();

        if (marketingActiveModel != null)
          extraPeopleMultiplier += marketingActiveModel.extra_people;

        return extraPeopleMultiplier;
      }
    }

    public void StartMarketingCampaign(MarketingStaticModel.MarketingType id)
    {
      int currentTimestamp = _serverTimeController.GetServerTimestamp();

      var model = _gameplaySystem.GetMarketModel();
      var money = model.money;
      var campaignCost = GetCampaignCost(id);

      // Both checks must pass: there must be enough money for the cost, and the previous finish
      // time must be strictly before now. Otherwise nothing changes and no event is sent.
      if (money >= campaignCost && model.finishMarketingTimestamp < currentTimestamp)
      {
        model.money -= campaignCost;
        model.finishMarketingTimestamp = currentTimestamp + GetMarketingCampaignDuration(id);
        model.lastMarketingId = id;

        _messageBus.Notify(new CampaignPurchasedEvent());
      }
    }

    public void StartFreeMarketingCampaign(MarketingStaticModel.MarketingType id)
    {
      int currentTimestamp = _serverTimeController.GetServerTimestamp();

      var model = _gameplaySystem.GetMarketModel();

      // There is no cost check or deduction here; only the rule that no campaign may be running
      // applies.
      if (model.finishMarketingTimestamp < currentTimestamp)
      {
        model.finishMarketingTimestamp = currentTimestamp + GetMarketingCampaignDuration(id);
        model.lastMarketingId = id;

        _messageBus.Notify(new CampaignPurchasedEvent());
      }
    }

    public int GetMarketingCampaignDuration(MarketingStaticModel.MarketingType id)
    {
      return GetMarketingCampaignModel(id).duration;
    }

    public MarketingStaticModel GetMarketingCampaignModel(MarketingStaticModel.MarketingType id)
    {
      return _marketStaticModel.GetMarketing(id);
    }

    public MarketingStaticModel GetActiveMarketingModel()
    {
      MarketingStaticModel model = null;

      int currentTimestamp = _serverTimeController.GetServerTimestamp();

      var marketModel = _gameplaySystem.GetMarketModel();
      var campaignFinishTimestamp = marketModel.finishMarketingTimestamp;

      // Returns null when no campaign is running, so callers must check the result before using
      // it.
      if (campaignFinishTimestamp > currentTimestamp)
      {
        model = GetMarketingCampaignModel(marketModel.lastMarketingId);
      }

      return model;
    }

    public int GetMarketingCampaignTimeLeft()
    {
      int remainingTime = 0;

      int currentTimestamp = _serverTimeController.GetServerTimestamp();

      var marketModel = _gameplaySystem.GetMarketModel();
      var campaignFinishTimestamp = marketModel.finishMarketingTimestamp;

      if (campaignFinishTimestamp > currentTimestamp)
      {
        remainingTime = campaignFinishTimestamp - currentTimestamp;
      }
      
      return remainingTime;
    }
    

    public float GetMarketingCampaignProgress()
    {
      float campaignProgress = 0f;

      var campaignTimeLeft = GetMarketingCampaignTimeLeft();

      if (campaignTimeLeft > 0)
      {
        int campaignDuration = GetActiveMarketingModel().duration;
        // Gives the fraction elapsed. A duration of 600 with 150 seconds left gives (600 - 150) /
        // 600 = 0.75. The 1f factor keeps integer division from truncating the result to 0.
        campaignProgress = 1f * (campaignDuration - campaignTimeLeft) / campaignDuration;
      }

      return campaignProgress;
    }

    public double GetCampaignCost(MarketingStaticModel.MarketingType id)
    {
      var model = GetMarketingCampaignModel(id);
      // A production of 50 per second with cost_factor 120 gives a cost of 6000.
      return _gameplaySystem.GetMarketModel().TotalProductionPerSecond * model.cost_factor;
    }
  }
}
