/*
 * Loading reads the JSON under SAVE_KEY into a SaveModel, or builds an initial one from the static
 * data. It then rebuilds a MarketModel by creating one GeneratorModel per saved zone through the
 * scene's generator factory. Saving goes the other way: the running MarketModel is copied field by
 * field into a SaveModel and serialized once. That string is written to PlayerPrefs and, for
 * non-local saves, sent to the server as the same body. Initialize must run before any load or
 * save, because both the gameplay system and the generator factory come from it. After
 * SubscribeToEvents, each trip to the background triggers a full save.
 */
using System.Linq;
using Game.Scripts.Events;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.Messaging;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using zaltanix.json;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Saves
{
	/// <summary>
	/// Turns the market into a SaveModel and back. The save is kept on the device (PlayerPrefs) and
	/// sent to the server; the market loads from the device copy.
	/// </summary>
	public class SaveSystem : MonoBehaviour
	{
		/// <summary>
		/// PlayerPrefs key whose presence alone decides between loading a save and starting a new
		/// market.
		/// </summary>
		public const string SAVE_KEY = "MARKET_SAVE";
		/// <summary>
		/// Name the server stores the save under.
		/// </summary>
		public const string DATA_NAME = "market";

		[Inject] private IMessageBus _messageBus;
		[Inject] private IJsonSystem _jsonSystem;
		[Inject] private MarketGameStaticModel _staticModel;
		[Inject] private ServerTimeController _serverTimeController;
		[Inject] private CallSaveData.Factory _callSaveDataFactory;

		private GameplaySystem _gameplaySystem;
		private GeneratorModel.Factory _generatorFactory;
		/// <summary>
		/// Guards SubscribeToEvents so the background handler is added at most once. A
		/// backgrounding then saves once, not once per call.
		/// </summary>
		private bool _isSubscribed;

		/// <summary>
		/// The generator factory is bound in the gameplay scene's context, so it comes from there.
		/// </summary>
		public void Initialize(GameplaySystem gameplaySystem)
		{
			_gameplaySystem = gameplaySystem;
			// First throws if no root object of that scene carries a SceneContext.
			var sceneContext = gameplaySystem.gameObject.scene.GetRootGameObjects()
				.Select(root => root.GetComponent<SceneContext>()).First(context => context != null);
			_generatorFactory = sceneContext.Container.Resolve<GeneratorModel.Factory>();
		}

		public void SubscribeToEvents()
		{
			if (_isSubscribed) return;
			_isSubscribed = true;
			_messageBus.Subscribe<GameGoesToBackgroundEvent>(OnGameGoesToBackground);
		}

		private void OnGameGoesToBackground(IMessageBusEvent evt)
		{
			Save(false);
		}

		public bool IsLocalSaveAvailable()
		{
			return PlayerPrefs.HasKey(SAVE_KEY);
		}

		/// <summary>
		/// The device copy, or a new market (announced with SaveModelCreatedEvent) when there is none.
		/// </summary>
		public MarketModel LoadMarketModel()
		{
			SaveModel save;
			if (IsLocalSaveAvailable())
			{
				save = new SaveModel();
				_jsonSystem.PopulateObject(PlayerPrefs.GetString(SAVE_KEY), save);
			}
			else
			{
				save = SaveModel.CreateInitialModel(_staticModel);
				// Sent before the MarketModel is built, so listeners get the initial save itself.
				_messageBus.Notify(new SaveModelCreatedEvent(save));
			}

			return ToMarketModel(save);
		}

		public void LocalSave()
		{
			Save(true);
		}

		/// <summary>
		/// Saves the running market on the device and, unless onlyLocal, on the server.
		/// </summary>
		public void Save(bool onlyLocal)
		{
			// Does nothing before Initialize or while no market is loaded.
			if (_gameplaySystem == null || _gameplaySystem.MarketSystem.GetModel() == null) return;
			Write(ToSaveModel(_gameplaySystem.MarketSystem.GetModel()), onlyLocal);
		}

		/// <summary>
		/// Replaces the save with a new market's, which the next LoadMarketModel reads.
		/// </summary>
		public void Save(SaveModel model, bool onlyLocal)
		{
			_messageBus.Notify(new SaveModelCreatedEvent(model));
			Write(model, onlyLocal);
		}

		private void Write(SaveModel model, bool onlyLocal)
		{
			string body = _jsonSystem.SerializeObject(model);
			// The device copy is written and flushed before any server call, so a failed upload
			// still leaves the local save in place.
			PlayerPrefs.SetString(SAVE_KEY, body);
			PlayerPrefs.Save();
			if (onlyLocal) return;

			CallSaveData call = _callSaveDataFactory.Create();
			call.dataName = DATA_NAME;
			// For a running market this is the server time taken in ToSaveModel; a model from
			// CreateInitialModel carries 0.
			call.dataTime = model.timestamp;
			call.body = body;
			// Success is ignored and failure is only logged; nothing retries.
			call.Call(ok => { }, fail => Debug.LogError("Market save not stored on the server."));
		}

		private SaveModel ToSaveModel(MarketModel market)
		{
			// activeQuests is assigned by reference, so the save shares the market's quest array
			// rather than holding a copy.
			var save = new SaveModel
			{
				timestamp = _serverTimeController.GetServerTimestamp(),
				evolution = market.evolution,
				currentArena = market.currentArena,
				marketType = market.marketType,
				money = market.money,
				finishVideoPowerUpTimestamp = market.finishVideoPowerUpTimestamp,
				videoPrizeToCollect = market.videoPrizeToCollect,
				videosWatchedForAdCampaign = market.videosWatchedForAdCampaign,
				finishMarketingTimestamp = market.finishMarketingTimestamp,
				lastMarketingId = market.lastMarketingId,
				customersServed = market.customersServed,
				shopsBuilded = market.shopsBuilded,
				activeQuests = market.activeQuests,
			};
			// templateId is stored beside id because loading finds the static data by templateId,
			// not by the zone id.
			foreach (var zone in market.zones.Values)
			{
				save.zones[zone.id] = new GeneratorSaveModel
				{
					id = zone.id,
					templateId = zone.templateId,
					level = zone.level,
					productIndex = zone.ProductIndex,
					employeesBought = zone.employeesBought,
					employeesGifted = zone.employeesGifted,
					camerasBought = zone.camerasBought,
					securityBought = zone.securityBought,
					researchLevel = zone.researchLevel,
					maxPeopleInQueue = zone.maxPeopleInQueue,
					speedMultiplier = zone.speedMultiplier,
					costMultiplier = zone.costMultiplier,
					productionMultiplier = zone.productionMultiplier,
				};
			}
			return save;
		}

		private MarketModel ToMarketModel(SaveModel save)
		{
			// A save whose activeQuests came back null gets three empty quest slots.
			var market = new MarketModel
			{
				timestamp = save.timestamp,
				evolution = save.evolution,
				currentArena = save.currentArena,
				marketType = save.marketType,
				money = save.money,
				finishVideoPowerUpTimestamp = save.finishVideoPowerUpTimestamp,
				videoPrizeToCollect = save.videoPrizeToCollect,
				videosWatchedForAdCampaign = save.videosWatchedForAdCampaign,
				finishMarketingTimestamp = save.finishMarketingTimestamp,
				lastMarketingId = save.lastMarketingId,
				customersServed = save.customersServed,
				shopsBuilded = save.shopsBuilded,
				activeQuests = save.activeQuests ?? new Quests.CurrentQuestModel[3],
			};
			foreach (var zone in save.zones.Values)
			{
				var staticModel = _staticModel.GetGeneratorStaticModel(zone.templateId);
				// A zone whose template is gone from the static data is dropped here, and the next
				// save no longer contains it.
				if (staticModel == null) continue;

				// The factory builds the zone from static data, and the assignments below then set
				// the saved values on it.
				GeneratorModel model = _generatorFactory.Create(staticModel, market);
				model.id = zone.id;
				model.level = zone.level;
				model.ProductIndex = zone.productIndex;
				model.employeesBought = zone.employeesBought;
				model.employeesGifted = zone.employeesGifted;
				model.camerasBought = zone.camerasBought;
				model.securityBought = zone.securityBought;
				model.researchLevel = zone.researchLevel;
				model.maxPeopleInQueue = zone.maxPeopleInQueue;
				model.speedMultiplier = zone.speedMultiplier;
				model.costMultiplier = zone.costMultiplier;
				model.productionMultiplier = zone.productionMultiplier;
				market.zones[zone.id] = model;
			}
			return market;
		}
	}
}
