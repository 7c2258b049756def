/*
 * Market-specific player state built on the shared dynamic model. It adds premium research
 * progress keyed by research id and exposes the inherited quest table.
 */
namespace Zaltanix.IdleMarket.Model
{
  using Zaltanix.Core.Game.Arenas;
  using zaltanix.corebase;
  using Zaltanix.Core.Game.Base.Model.Quests;
  using zaltanix.core.model.character;
  using zaltanix.buildings;
  using Zaltanix.Game;
  using zaltanix.resources;
  using Zaltanix.IdleMarket.Generators;
  using Zaltanix.IdleMarket.Parking;

  using Zaltanix.IdleMarket.Parking.MoneyVans;
  using Zaltanix.IdleMarket.PremiumResearch;
  using Newtonsoft.Json;
  using System.Collections.Generic;
  using Zaltanix.IdleMarket.Saves;
  using Zaltanix.IdleMarket.Market;

  public class MarketGameDynamicModel : GameDynamicModel
  {
    protected Dictionary<string, PremiumResearchDynamicModel> _premiumResearches = new Dictionary<string, PremiumResearchDynamicModel>();

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore, ObjectCreationHandling = ObjectCreationHandling.Reuse)]
    public Dictionary<string, PremiumResearchDynamicModel> premiumResearches
    {
      get { return _premiumResearches; }
      // The setter never replaces the backing field. It passes the existing dictionary and the
      // incoming entries to the JSON system.
      set { _jsonSystem.PopulateDictionary(_premiumResearches, value); }
    }

    public PremiumResearchDynamicModel GetPremiumResearch(string id)
    {
      // Returns null when the id is absent.
      _premiumResearches.TryGetValue(id, out var model);
      return model;
    }

    public Dictionary<string, QuestDynamicModel> GetQuests()
    {
      // Hands out the live inherited dictionary, not a copy.
      return _quests;
    }
  }
}
