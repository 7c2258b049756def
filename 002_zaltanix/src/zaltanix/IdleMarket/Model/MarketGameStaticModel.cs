/*
 * Game-wide static configuration for the market, filled from JSON, with each kind of entry in its
 * own keyed collection. The accessors handle a missing id in different ways. Vans, boosters and
 * marketing log an error and return null. Researches log a plain message and return null. Sales
 * return null without logging. Generators return null without logging. Evolutions fall back to the
 * first entry.
 */
namespace Zaltanix.IdleMarket.Model
{
  using Zaltanix.IdleMarket.Generators;
  using Zaltanix.IdleMarket.Market;
  using Zaltanix.IdleMarket.Parking.MoneyVans;
  using zaltanix.corebase;
  using Newtonsoft.Json;
  using System.Collections.Generic;
  using Zaltanix.IdleMarket.PremiumResearch;
  using Zaltanix.IdleMarket.Boosters;
  using Zaltanix.IdleMarket.Marketing;
  using Zaltanix.IdleMarket.UI.Sales;
  using Zaltanix.IdleMarket.Events;

  public class MarketGameStaticModel
    : GameStaticModel<InAppStaticModel, InGameStaticModel, zaltanix.resources.ResourceStaticModel, zaltanix.core.model.character.CharacterStaticModel, LevelingStaticModel, ItemStaticModel, zaltanix.buildings.BuildingStaticModel, InventoryStaticModel, MarketConfigurationStaticModel, GachaSpinStaticModel, BundleModel, Zaltanix.Core.Game.Arenas.ArenaStaticModel,
            Zaltanix.Core.Game.Base.Model.Quests.QuestStaticModel,
            Zaltanix.Core.Game.Base.Model.Quests.QuestGroupStaticModel>
  {
    /// <summary>
    /// Gives the number of configured evolution levels.
    /// </summary>
    public int EvolutionCounts
    {
      get { return _evolutions.Count; }
    }

    [JsonProperty("generators")]
    private Dictionary<string, GeneratorStaticModel> _generatorStaticModels = new Dictionary<string, GeneratorStaticModel>();

    [JsonProperty("bonusCars")]
    private Dictionary<string, MoneyVanStaticModel> _moneyVans = new Dictionary<string, MoneyVanStaticModel>();

    /// <summary>
    /// With Reuse, the deserializer fills this existing list instance.
    /// </summary>
    [JsonProperty("evolutions", ObjectCreationHandling = ObjectCreationHandling.Reuse)]
    private List<MarketEvolutionModel> _evolutions = new List<MarketEvolutionModel>();

    [JsonProperty("premiumResearches")]
    private Dictionary<string, PremiumResearchStaticModel> _premiumResearches = new Dictionary<string, PremiumResearchStaticModel>();

    /// <summary>
    /// These three sale tables have no JsonProperty, so they bind to JSON members by their field
    /// names.
    /// </summary>
    public Dictionary<string, SaleInfoStaticModel> salesInfo = new Dictionary<string, SaleInfoStaticModel>();
    public Dictionary<string, SaleStaticModel> sales = new Dictionary<string, SaleStaticModel>();
    public Dictionary<string, SaleTierStaticModel> saleTiers = new Dictionary<string, SaleTierStaticModel>();
    
    [JsonProperty("boosters")]
    public Dictionary<string, BoosterStaticModel> boosters = new Dictionary<string, BoosterStaticModel>();

    [JsonProperty("marketing")]
    public Dictionary<MarketingStaticModel.MarketingType, MarketingStaticModel> marketing = new Dictionary<MarketingStaticModel.MarketingType, MarketingStaticModel>();
    
    

    /// <summary>
    /// Read-only views of the sale table keys, excluded from serialization.
    /// </summary>
    [JsonIgnore]
    public IEnumerable<string> SalesInfo { get { return salesInfo.Keys; }}

    [JsonIgnore]
    public IEnumerable<string> Sales { get { return sales.Keys; }}

    [JsonIgnore]
    public IEnumerable<string> SaleTiers { get { return saleTiers.Keys; }}

    public GeneratorStaticModel GetGeneratorStaticModel(string id)
    {
      if (_generatorStaticModels.ContainsKey(id))
      {
        return _generatorStaticModels[id];
      }

      return null;
    }

    public Dictionary<string, GeneratorStaticModel> GetGenerators()
    {
      return _generatorStaticModels;
    }

    public int GetMaxShopCount(int evolutionLevel)
    {
      int shopCount = 0;

      // Counts generators flagged as shops that are unlocked at the given evolution. With shops
      // needing evolutions 0, 1 and 3, level 1 yields 2.
      foreach (var generator in _generatorStaticModels.Values) 
      {
        if (generator.is_shop && generator.min_evolution_needed <= evolutionLevel)
        {
          shopCount ++;
        }
      }

      return shopCount;
    }

    public MoneyVanStaticModel GetMoneyVan(string id)
    {
      if (! _moneyVans.TryGetValue(id, out MoneyVanStaticModel moneyVan))
      {
        UnityEngine.Debug.LogError("No money van static model with id " + id);
      }

      return moneyVan;
    }

    public MarketEvolutionModel GetMarketEvolutionFor(int evolution)
    {
      // An evolution at or beyond Count logs an error and returns entry 0 instead.
      if(_evolutions.Count > evolution)
      {
        return _evolutions[evolution];
      }
      else
      {
        UnityEngine.Debug.LogError("No evolution found " + evolution + " using evolution 0 ");
        return _evolutions[0];
      }
    }

    public int GetResearchesCount()
    {
      return _premiumResearches.Count;
    }

    public List<string> GetResearchesTemplateIds()
    {
      var ids = new List<string>();
      // Copies the keys into a new list, so callers can change the list without touching the
      // table.
      ids.AddRange(_premiumResearches.Keys);

      return ids;
    }

    public PremiumResearchStaticModel GetResearch(string id)
    {
      if (! _premiumResearches.TryGetValue(id, out PremiumResearchStaticModel model))
      {
        // Unlike the lookups that log errors, a missing research is logged at normal level.
        UnityEngine.Debug.Log($"Research static model not found for id {id}");
        return null;
      }
      return model;

    }

    public SaleInfoStaticModel GetSaleInfo(string templateId)
    {
      // A missing sale id gives null with no log.
      salesInfo.TryGetValue(templateId, out SaleInfoStaticModel model);
      return model;
    }
    
    public SaleStaticModel GetSale(string templateId)
    {
      sales.TryGetValue(templateId, out SaleStaticModel model);
      return model;
    }

    public SaleTierStaticModel GetSaleTier(string templateId)
    {
      saleTiers.TryGetValue(templateId, out SaleTierStaticModel model);
      return model;
    }

    public BoosterStaticModel GetBooster(string id)
    {
      if (!boosters.TryGetValue(id, out BoosterStaticModel model))
      {
        UnityEngine.Debug.LogError("No booster with id " + id + " was found in the static mdoel");
      }

      return model;
    }

    public MarketingStaticModel GetMarketing(MarketingStaticModel.MarketingType id)
    {
      // Logs an error and returns null when the type has no entry.
      if (!marketing.TryGetValue(id, out MarketingStaticModel model))
      {
        UnityEngine.Debug.LogError("No marketing with id " + id + " was found in the static mdoel");
      }

      return model;
    }

  }
}
