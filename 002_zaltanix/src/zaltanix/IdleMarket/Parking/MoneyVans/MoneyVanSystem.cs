/*
 * Spawns and pays out bonus money vans from a fixed pool of van views supplied by the market view.
 * Initialize must run before Tick. It fetches the pool, loads the "VANS" config, wires each view's
 * click handler, hides all views and rolls the first van. Tick counts down a pre-rolled delay
 * while a view is free and the tutorial-closed flag is set, then shows a van of a pre-rolled tier.
 * Clicking a parked van pays out money, and the van's view is freed once its leave animation ends.
 */
namespace Zaltanix.IdleMarket.Parking.MoneyVans
{
  using Zaltanix.IdleMarket.Market;
  using Zaltanix.IdleMarket.PremiumResearch;
  using Zaltanix.IdleMarket.Events;
  using UnityEngine;
  using Zaltanix.Messaging;
  using System;
  using Zaltanix.IdleMarket.Model;
  using zaltanix.corebase;
  using Zenject;
  using Zaltanix.IdleMarket.Tutorial;
  using System.Collections.Generic;

	public class MoneyVanSystem : MonoBehaviour
	{
    /// <summary>
    /// Static, so van ids keep counting across instances. While it is still 1, no van has been
    /// created yet.
    /// </summary>
    private static int ID = 1;

    [Inject]
    protected MarketSystem MarketSystem { get; private set; }
    [Inject]
    protected IGameStaticModel StaticModel { get; private set; }
    [Inject]
    protected IMessageBus MessageBus { get; private set; }
    [Inject]
    private PremiumResearchRuntimeModel _premiumResearchModel;
    [Inject]
    protected TutorialSystem TutorialSystem { get; private set; }
    [Inject] private DiContainer _container;

    /// <summary>
    /// _vansPool and _vansUsage are parallel arrays. A true flag means the view at that index is
    /// showing a live van.
    /// </summary>
    private MoneyVanView[] _vansPool;
    private float _timeRemainingForVan;
    private bool[] _vansUsage;
    private int _nextVanTier;

    /// <summary>
    /// Live vans keyed by id. An entry exists only while its view is in use.
    /// </summary>
    private Dictionary<int, MoneyVanView> _views;
    private Dictionary<int, MoneyVanModel> _models;

    protected MarketGameStaticModel MarketGameStaticModel { get; private set; }
    protected MoneyVanStaticModel MoneyVanStaticModel { get; private set; }

    private bool HasAvailableView => FindAvailableView() != null;

		public void Initialize()
		{
      InitalizeVanPool();

      _views = new Dictionary<int, MoneyVanView>();
      _models = new Dictionary<int, MoneyVanModel>();

      // Assumes the injected static model is the market one; the cast yields null otherwise.
      MarketGameStaticModel = StaticModel as MarketGameStaticModel;
      MoneyVanStaticModel = MarketGameStaticModel.GetMoneyVan("VANS");

      foreach (var moneyVanView in _vansPool)
      {
        _container.InjectGameObject(moneyVanView.gameObject);
        moneyVanView.Initialize();
        moneyVanView.OnClicked = OnMoneyVanClicked;

        FreeView(moneyVanView);
      }

      PrepareNextVanSpawn();
		}

    private void InitalizeVanPool()
    {
      _vansPool = MarketSystem.View.GetMoneyVanViews();

      if (_vansPool.Length == 0)
      {
        Debug.LogError($"Market view ({MarketSystem.View.name}) should have van views associated");
      }

      _vansUsage = new bool[_vansPool.Length];
    }

    private void PrepareNextVanSpawn()
    {
      
      _nextVanTier = CalculateRandomTier();
      _timeRemainingForVan = CalculateRandomSpawnDelay(_nextVanTier);
      DortanorLog.Log("获取下阶时间等待值",_timeRemainingForVan);
      // Adds initialSpawnDelay only while ID is still 1, that is, before any van has been created.
      if (ID == 1)
      {
        _timeRemainingForVan += MoneyVanStaticModel.initialSpawnDelay;
      }
    }

		public void Tick(float deltaTime)
		{
      // The countdown pauses when every view is busy or the tutorial flag is unset.
      if (HasAvailableView && LogControl.Instance.isCloseTutorial)
      {
        _timeRemainingForVan -= deltaTime;

        if (_timeRemainingForVan < 0)
        {

          SpawnVan();
        }
      }
		}

		public MoneyVanView FindView(int id)
		{
      _views.TryGetValue(id, out MoneyVanView view);
      return view;
		}

    public MoneyVanModel FindModel(int id)
    {
      if (! _models.TryGetValue(id, out MoneyVanModel model))
      {
        Debug.LogWarning("No money van model with id " + id + " found");
      }
      return model;
    }

    public MoneyVanView SpawnVan()
    {
      MoneyVanView view = CreateVan(_nextVanTier);
      if (view != null)
      {
        view.GoToParkingSlot();
      }

      // The next tier and delay are rolled even when no view was free.
      PrepareNextVanSpawn();

      return view;
    }

    public void DespawnVan(int id)
    {
      DestroyVan(id);
    }

    private int GenerateNewId()
    {
      return ID++;
    }

    private int CalculateRandomTier()
    {
      // Makes a weighted roll over cumulative percentages. With probabilities {60, 30, 10}, a roll
      // of 75 passes 60 but not 90, so it picks tier 1. A roll above the total picks the last
      // tier.
      var rand = UnityEngine.Random.Range(0.0f, 100.0f);

      float sum = 0;
      for (int i = 0; i < MoneyVanStaticModel.probabilities.Length; i++)
      {
        sum += MoneyVanStaticModel.probabilities[i];
        if (rand <= sum)
        {
          return i;
        }
      }

      return MoneyVanStaticModel.probabilities.Length - 1;
    }

    private float CalculateRandomSpawnDelay(int tier)
    {
      return UnityEngine.Random.Range(MoneyVanStaticModel.minSpawnDelay[tier], MoneyVanStaticModel.maxSpawnDelay[tier]);
    }

    private float CalculateRanomMultiplier(int tier)
    {
      return UnityEngine.Random.Range(MoneyVanStaticModel.minAmount[tier], MoneyVanStaticModel.maxAmount[tier]);
    }

    private MoneyVanView CreateVan(int tier)
    {
      DortanorLog.Log("创建收集奖励", tier);
      // An id is consumed even when no view is free and the van is dropped.
      int id = GenerateNewId();
      float multiplier = CalculateRanomMultiplier(tier);

      MoneyVanModel model = new MoneyVanModel(id, multiplier);
      
      var view = FindAvailableView();
      if (view != null)
      {
        UseView(view);
        // Show runs before SpawnVan calls GoToParkingSlot, which turns interaction off again until
        // the van has parked.
        view.Show(model);

        _models.Add(id, model);
        _views.Add(id, view);
      }

      return view;
    }

    private void DestroyVan(int id)
    {
      MoneyVanView moneyView = FindView(id);
      // Hides the view and marks it free for the next spawn.
      FreeView(moneyView);

      _models.Remove(id);
      _views.Remove(id);
    }

    private void UseView(MoneyVanView view)
    {
      for (int i = 0; i < _vansPool.Length; i++)
      {
        if (_vansPool[i] == view)
        {
          _vansUsage[i] = true;
          _vansPool[i].gameObject.SetActive(true);
        }
      }
    }

    private void FreeView(MoneyVanView view)
    {
      for (int i = 0; i < _vansPool.Length; i++)
      {
        if (_vansPool[i] == view)
        {
          _vansUsage[i] = false;
          _vansPool[i].gameObject.SetActive(false);
        }
      }
    }

    private MoneyVanView FindAvailableView()
    {
      for (int i = 0; i < _vansPool.Length; i++)
      {
        if (_vansUsage[i] == false)
        {
          return _vansPool[i];
        }
      }

      return null;
    }
    
    private void OnMoneyVanClicked(MoneyVanView moneyVanView)
    {
      // The payout is production per second times the van's rolled multiplier and the research
      // bonus. For example, 200 per second with 30 and 1.5 gives 9000.
      double money = MarketSystem.GetModel().TotalProductionPerSecond * moneyVanView.model.Multiplier * _premiumResearchModel.moneyVanMultiplier;

      MarketSystem.AddToStatistic("TRUCKS_COLLECTED", 1);

      MarketSystem.AddMoneyAmount(money);

      MarketSystem.VisualFeedback.ShowMoneyFeedback(money, moneyVanView.VisualWorldPoint - Vector3.up, 11);

      MessageBus.Notify(new MoneyVanClaimedEvent(moneyVanView));
      // The van id is released only after the leave animation reports that it has finished.
      moneyVanView.LeaveParkingSlot(() => DespawnVan(moneyVanView.model.Id));
    }
  }
}
