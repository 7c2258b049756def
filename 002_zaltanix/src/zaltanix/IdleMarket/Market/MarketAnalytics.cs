/*
 * Turns market gameplay messages into analytics events. SubscribeToEvents registers handlers on
 * the message bus for game start, save-model creation, shop builds, product changes, market
 * evolution and video playback, and UnSubscribeToEvents removes them. Handlers store build flags
 * and timestamps in PlayerPrefs, then call Send helpers that build progress events. The elapsed
 * values in those events are whole hours, counted from account creation, from the last evolution
 * or from a shop's last build. Progress events go through SendNonRepeatableProgressEvent, which
 * writes one PlayerPrefs key per event so each is sent at most once while that key exists,
 * together with a design-event copy; retention and video milestones skip that gate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Analytics.Events;
using Zaltanix.Core.Game.Analytics.Events;
using Zaltanix.Core.Game.Events;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Saves;
using Zaltanix.Messaging;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Market
{
	public class MarketAnalytics
	{
		[Inject] private IMessageBus _messageBus;
		[Inject] private IAnalyticsProvider _analyticsProvider;
		[Inject] private AppsFlyerAnalyticsProvider _appsflyerAnalytics;
		[Inject] private MarketSystem _marketSystem;
		[Inject(Id = "localplayer")] private UserModel _userModel;
		[Inject] private ServerTimeController _timeController;

		/// <summary>
		/// Evolution read from the live market model, used by handlers whose event carries no
		/// evolution of its own.
		/// </summary>
		protected int Evolution => _marketSystem.GetModel().evolution;
		/// <summary>
		/// Account creation time, subtracted from _timeController.Time in the same units; it is the
		/// fallback base for both stored timestamps below.
		/// </summary>
		protected int AccountCreationTime => _userModel.first_session;

		protected int LastEvolutionTime
		{
			get
			{
				// Falls back to account creation when no evolution has been recorded, so shop
				// timings in the first market count from the start of the account.
				return PlayerPrefs.HasKey("LAST_EVOLUTION_TIME") ? PlayerPrefs.GetInt("LAST_EVOLUTION_TIME") : AccountCreationTime;
			}

			set
			{
				PlayerPrefs.SetInt("LAST_EVOLUTION_TIME", value);
			}
		}

		/// <summary>
		/// Day thresholds checked in OnGameStarted; each threshold passed produces its own
		/// milestone event.
		/// </summary>
		private const int RETENTION_MILESTONE_1 = 3;
		private const int RETENTION_MILESTONE_2 = 7;
		private const int RETENTION_MILESTONE_3 = 14;

		/// <summary>
		/// Cumulative video-count thresholds checked in OnVideoStarted.
		/// </summary>
		private const int WATCHED_VIDEOS_MILESTONE_1 = 50;
		private const int WATCHED_VIDEOS_MILESTONE_2 = 100;
		private const int WATCHED_VIDEOS_MILESTONE_3 = 500;

		public bool IsSubscribedToEvents { get; private set; } = false;

		public void Initialize()
		{
		}

		public void SubscribeToEvents()
		{
			// Subscribing again unsubscribes first, so each handler stays registered once and does
			// not fire twice per message.
			if (IsSubscribedToEvents)
			{
				UnSubscribeToEvents();
			}

			_messageBus.Subscribe<GameStartedEvent>(OnGameStarted);
			_messageBus.Subscribe<SaveModelCreatedEvent>(OnNewMarketModelCreated);

			_messageBus.Subscribe<ShopBuildEvent>(OnShopBuilt);
			_messageBus.Subscribe<ShopProductChangedEvent>(OnProductChanged);
			_messageBus.Subscribe<MarketEvolvedEvent>(OnMarketEvolved);

			_messageBus.Subscribe<VideoPlaybackStartedEvent>(OnVideoStarted);

			IsSubscribedToEvents = true;
		}

		public void UnSubscribeToEvents()
		{
			// Does nothing when not subscribed.
			if (IsSubscribedToEvents)
			{
				_messageBus.UnSubscribe<GameStartedEvent>(OnGameStarted);
				_messageBus.UnSubscribe<SaveModelCreatedEvent>(OnNewMarketModelCreated);

				_messageBus.UnSubscribe<ShopBuildEvent>(OnShopBuilt);
				_messageBus.UnSubscribe<ShopProductChangedEvent>(OnProductChanged);
				_messageBus.UnSubscribe<MarketEvolvedEvent>(OnMarketEvolved);

				_messageBus.UnSubscribe<VideoPlaybackStartedEvent>(OnVideoStarted);

				IsSubscribedToEvents = false;
			}
		}

		protected bool HasBeenBuiltBefore(string shopId)
		{
			// A key that was never set reads as 0, so an unknown shop counts as not built.
			return PlayerPrefs.GetInt("ANALYTICS/SHOPS/IS_BUILT/" + shopId) == 1;
		}

		/// <summary>
		/// Stores a lifetime built flag and the build time, plus copies keyed under
		/// MARKET_&lt;evolution&gt;. The global time is overwritten on each call, so
		/// GetShopLastBuiltTime returns the most recent build in any market.
		/// </summary>
		protected void SetAsBuilt(string shopId, int evolution)
		{
			if (!HasBeenBuiltBefore(shopId))
			{
				PlayerPrefs.SetInt("ANALYTICS/SHOPS/IS_BUILT/" + shopId, 1);
			}

			PlayerPrefs.SetInt("ANALYTICS/SHOPS/TIME_BUILT/" + shopId, _timeController.Time);
			DortanorLog.Log("#Analytic# Flagging shop " + shopId + " as built and saving built time (" + _timeController.Time + ")");

			PlayerPrefs.SetInt("ANALYTICS/SHOPS/IS_BUILT/MARKET_" + evolution + "/" + shopId, 1);
			PlayerPrefs.SetInt("ANALYTICS/SHOPS/TIME_BUILT/MARKET_" + evolution + "/" + shopId, _timeController.Time);
		}

		protected int GetShopLastBuiltTime(string shopId)
		{
			return PlayerPrefs.HasKey("ANALYTICS/SHOPS/TIME_BUILT/" + shopId) ? PlayerPrefs.GetInt("ANALYTICS/SHOPS/TIME_BUILT/" + shopId) : AccountCreationTime;
		}

		/// <summary>
		/// Runs on every game start and sends a milestone for each threshold already passed,
		/// straight to the provider without the one-time gate. Example: 8 days since account
		/// creation sends day 3 and day 7 but not day 14.
		/// </summary>
		private void OnGameStarted(Zaltanix.Messaging.IMessageBusEvent eventData)
		{
			TimeSpan timeSpan = TimeSpan.FromSeconds(_timeController.Time - AccountCreationTime);
			if (timeSpan.TotalDays >= RETENTION_MILESTONE_1)
			{
				SendRetentionAnalytic(RETENTION_MILESTONE_1);
			}

			if (timeSpan.TotalDays >= RETENTION_MILESTONE_2)
			{
				SendRetentionAnalytic(RETENTION_MILESTONE_2);
			}

			if (timeSpan.TotalDays >= RETENTION_MILESTONE_3)
			{
				SendRetentionAnalytic(RETENTION_MILESTONE_3);
			}
		}

		private void OnNewMarketModelCreated(Zaltanix.Messaging.IMessageBusEvent eventData)
		{
			SaveModelCreatedEvent evt = eventData as SaveModelCreatedEvent;
			// The evolution time is reset before the shop events are sent, so
			// SendShopBuiltAnalytic reports 0 hours for shops that are already built in the new
			// save.
			LastEvolutionTime = _timeController.Time;

			SendMarketEvolutionReachedAnalytic(evt.model.evolution);
			foreach (GeneratorSaveModel shop in evt.model.zones.Values)
			{
				// Only zones with a level above 0 count as built. The first-time check must run
				// before SetAsBuilt, because SetAsBuilt sets the flag that the check reads.
				if (shop.level > 0)
				{
					if (!HasBeenBuiltBefore(shop.id))
					{
						SendShopBuiltForTheFirstTimeAnalytic(shop.id);
					}

					SetAsBuilt(shop.id, evt.model.evolution);
					SendShopBuiltAnalytic(shop.id, evt.model.evolution);
				}
			}
		}

		private void OnShopBuilt(Zaltanix.Messaging.IMessageBusEvent eventData)
		{
			ShopBuildEvent evt = eventData as ShopBuildEvent;
			if (evt != null)
			{
				// Same order as above: the first-time check runs before SetAsBuilt sets the
				// lifetime flag. The evolution comes from the live model.
				if (!HasBeenBuiltBefore(evt.Generator.GetId()))
				{
					SendShopBuiltForTheFirstTimeAnalytic(evt.Generator.GetId());
				}

				SetAsBuilt(evt.Generator.GetId(), Evolution);
				SendShopBuiltAnalytic(evt.Generator.GetId(), Evolution);
			}
		}

		private void OnProductChanged(Zaltanix.Messaging.IMessageBusEvent eventData)
		{
			ShopProductChangedEvent evt = eventData as ShopProductChangedEvent;
			if (evt != null)
			{
				// Reaching a product also completes the product before it. At max level, the
				// current product and the shop itself are marked complete as well.
				SendProductReachedAnalytic(evt.generator.id, evt.generator.ProductIndex, Evolution);
				if (evt.generator.level >= evt.generator.MaxLevel)
				{
					SendProductAbandonedAnalytic(evt.generator.id, evt.generator.ProductIndex, Evolution);
					SendShopReachedMaxLevelAnalytic(evt.generator.id, Evolution);
				}
			}
		}

		private void OnMarketEvolved(Zaltanix.Messaging.IMessageBusEvent eventData)
		{
			MarketEvolvedEvent evt = eventData as MarketEvolvedEvent;
			// This timestamp becomes the base for shop-built hours in the new market.
			LastEvolutionTime = _timeController.Time;

			SendMarketEvolutionReachedAnalytic(evt.evolution);
		}

		private void OnVideoStarted(Zaltanix.Messaging.IMessageBusEvent eventData)
		{
			// videoCountTotal is a running total, so every start at or past a threshold sends that
			// milestone again: at 120 videos, both 50 and 100 are sent.
			int totalVideosWatched = (eventData as VideoPlaybackStartedEvent).videoCountTotal;
			Debug.Log($"#Analytics# Total videos watched: {totalVideosWatched}");

			if (totalVideosWatched >= WATCHED_VIDEOS_MILESTONE_1)
			{
				SendWatchedVideosAnalytic(WATCHED_VIDEOS_MILESTONE_1);
			}

			if (totalVideosWatched >= WATCHED_VIDEOS_MILESTONE_2)
			{
				SendWatchedVideosAnalytic(WATCHED_VIDEOS_MILESTONE_2);
			}

			if (totalVideosWatched >= WATCHED_VIDEOS_MILESTONE_3)
			{
				SendWatchedVideosAnalytic(WATCHED_VIDEOS_MILESTONE_3);
			}
		}

		/// <summary>
		/// Builds ONE_TIME_ANALYTICS/world, then /level and /phase only when present, then /status.
		/// Because status comes last, a Start and a Complete for the same target get separate keys.
		/// </summary>
		private static string GenerateNonRepeatableAnalyticKey(ProgressEvent progressEvent)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("ONE_TIME_ANALYTICS");
			stringBuilder.Append("/");
			stringBuilder.Append(progressEvent.world);
			if (progressEvent.HasLevel)
			{
				stringBuilder.Append("/");
				stringBuilder.Append(progressEvent.level);
			}

			if (progressEvent.HasPhase)
			{
				stringBuilder.Append("/");
				stringBuilder.Append(progressEvent.phase);
			}

			stringBuilder.Append("/");
			stringBuilder.Append(progressEvent.status);

			return stringBuilder.ToString();
		}

		private void SendNonRepeatableProgressEvent(ProgressEvent progressEvent)
		{
			string nonRepeatableKey = GenerateNonRepeatableAnalyticKey(progressEvent);

			// An unset key reads as 0, so the first send passes. The key is written before
			// sending, and any later identical event only logs a warning.
			if (PlayerPrefs.GetInt(nonRepeatableKey) != 1)
			{
				PlayerPrefs.SetInt(nonRepeatableKey, 1);
				_analyticsProvider.SendEvent(progressEvent);

				DesignEvent designEvent = CreateDesignEvent(progressEvent);
				_analyticsProvider.SendEvent(designEvent);
			}
			else
			{
				Debug.LogWarning($"#Analytic# Ignoring one time progress event {nonRepeatableKey}. It has already been sent before.");
			}
		}

		/// <summary>
		/// Maps a progress event to a design-event path that begins with Progress and the status.
		/// With both level and phase, the path adds Product, world and level, and phase is the
		/// value. With level only, it adds Shop and world, and level is the value. Otherwise it
		/// adds Market, and world is the value. Score is passed through unchanged.
		/// </summary>
		private DesignEvent CreateDesignEvent(ProgressEvent progressEvent)
		{
			List<string> valueString = new List<string> {"Progress", progressEvent.status.ToString()};

			string valueDouble;

			if (progressEvent.HasLevel && progressEvent.HasPhase)
			{
				valueString.Add("Product");
				valueString.Add(progressEvent.world);
				valueString.Add(progressEvent.level);

				valueDouble = progressEvent.phase;
			}
			else if (progressEvent.HasLevel)
			{
				valueString.Add("Shop");
				valueString.Add(progressEvent.world);

				valueDouble = progressEvent.level;
			}
			else
			{
				valueString.Add("Market");
				valueDouble = progressEvent.world;
			}

			return new DesignEvent(valueDouble, null, valueString, progressEvent.score);
		}

		/// <summary>
		/// Reports a product only when a level-up crosses into a different product tier. At level 0
		/// the previous level would be -1, so nothing is sent.
		/// </summary>
		private void SendShopUpgradedAnalytic(GeneratorModel generatorModel, int evolution)
		{
			int currentLevel = generatorModel.level;
			int previousLevel = currentLevel - 1;

			if (previousLevel >= 0)
			{
				int productTierForCurrentLevel = generatorModel.FindIndexForLevel(currentLevel);
				int productTierForPreviousLevel = generatorModel.FindIndexForLevel(previousLevel);

				if (productTierForPreviousLevel != productTierForCurrentLevel)
				{
					SendProductReachedAnalytic(generatorModel.id, generatorModel.ProductIndex, evolution);
				}
			}
		}

		private void SendProductReachedAnalytic(string shopId, int productIndex, int evolution)
		{
			// Completes the previous product first, so the Complete for product N-1 comes before
			// the Start for N; product 0 has no predecessor.
			if (productIndex > 0)
			{
				SendProductAbandonedAnalytic(shopId, productIndex - 1, evolution);
			}

			string evolutionId = "MARKET_" + evolution;
			string productId = "PRODUCT_" + productIndex;

			// Whole hours since the shop's last build, floored: 9000 seconds is 2.5 hours,
			// reported as 2.
			int elapsedTimeSinceLastBuild = Mathf.FloorToInt(((_timeController.Time - GetShopLastBuiltTime(shopId)) / 60f) / 60f);

			ProgressEvent progressEvent = new ProgressEvent(ProgressEvent.EStatus.Start, evolutionId, shopId, productId, elapsedTimeSinceLastBuild);
			SendNonRepeatableProgressEvent(progressEvent);
		}

		private void SendProductAbandonedAnalytic(string shopId, int productIndex, int evolution)
		{
			// A negative index, such as the one before product 0, sends nothing.
			if (productIndex >= 0)
			{
				string evolutionId = "MARKET_" + evolution;
				string productId = "PRODUCT_" + productIndex;

				int elapsedTimeSinceLastBuild = Mathf.FloorToInt(((_timeController.Time - GetShopLastBuiltTime(shopId)) / 60f) / 60f);

				ProgressEvent progressEvent = new ProgressEvent(ProgressEvent.EStatus.Complete, evolutionId, shopId, productId, elapsedTimeSinceLastBuild);
				SendNonRepeatableProgressEvent(progressEvent);
			}
		}

		private void SendShopBuiltAnalytic(string shopId, int evolution)
		{
			string evolutionId = "MARKET_" + evolution;

			// Hours since the current market started. The shop-built event is followed by the
			// start of product 0.
			int elapsedTimeSinceLastEvolution = Mathf.FloorToInt(((_timeController.Time - LastEvolutionTime) / 60f) / 60f);

			ProgressEvent progressEvent = new ProgressEvent(ProgressEvent.EStatus.Start, evolutionId, shopId, elapsedTimeSinceLastEvolution);
			SendNonRepeatableProgressEvent(progressEvent);

			SendProductReachedAnalytic(shopId, 0, evolution);
		}

		private void SendShopBuiltForTheFirstTimeAnalytic(string shopId)
		{
			// Hours since account creation. Only the shop id is the target, with no market in the
			// key, so this event fires once per shop across all markets.
			int elapsedTimeSinceAccountCreation = Mathf.FloorToInt((_timeController.Time - AccountCreationTime) / 60f / 60f);

			ProgressEvent progressEvent = new ProgressEvent(ProgressEvent.EStatus.Start, shopId, elapsedTimeSinceAccountCreation);
			SendNonRepeatableProgressEvent(progressEvent);

			Dictionary<string, string> afEvent = new Dictionary<string, string>();

			// Only these three shop ids are also sent to the AppsFlyer provider, with an empty
			// parameter dictionary.
			if (shopId == "JUNGLE_RIDE" || shopId == "TERROR_RIDE" || shopId == "PIRATE_ISLE")
				_appsflyerAnalytics.SendEvent(new DesignEvent(shopId, afEvent, null, 0));
		}

		private void SendShopReachedMaxLevelAnalytic(string shopId, int evolution)
		{
			string evolutionId = "MARKET_" + evolution;

			int elapsedTimeSinceLastBuild = Mathf.FloorToInt(((_timeController.Time - GetShopLastBuiltTime(shopId)) / 60f) / 60f);

			ProgressEvent progressEvent = new ProgressEvent(ProgressEvent.EStatus.Complete, evolutionId, shopId, elapsedTimeSinceLastBuild);
			SendNonRepeatableProgressEvent(progressEvent);
		}

		private void SendMarketEvolutionReachedAnalytic(int evolution)
		{
			// For any evolution above 0, the previous market is completed before the new one
			// starts: evolution 2 sends Complete MARKET_1, then Start MARKET_2. Evolution 0 sends
			// only Start MARKET_0.
			bool isEvolutionMissing = evolution > 0;

			int elapsedTimeSinceAccountCreation = Mathf.FloorToInt((_timeController.Time - AccountCreationTime) / 60f / 60f);

			if (isEvolutionMissing)
			{
				ProgressEvent previousMarketCompleteEvent = new ProgressEvent(ProgressEvent.EStatus.Complete, "MARKET_" + (evolution - 1), elapsedTimeSinceAccountCreation);
				SendNonRepeatableProgressEvent(previousMarketCompleteEvent);
			}

			ProgressEvent currentMarketUnlockEvent = new ProgressEvent(ProgressEvent.EStatus.Start, "MARKET_" + evolution, elapsedTimeSinceAccountCreation);
			SendNonRepeatableProgressEvent(currentMarketUnlockEvent);
		}

		private void SendRetentionAnalytic(int day)
		{
			string[] tags = {"Retention"};
			MilestoneEvent retentionDayEvent = new MilestoneEvent("DAY", tags, day);
			_analyticsProvider.SendEvent(retentionDayEvent);
		}

		private void SendWatchedVideosAnalytic(int milestone)
		{
			string[] tags = {"Videos", "Watched", "Milestones"};
			MilestoneEvent milestoneEvent = new MilestoneEvent("VIDEO", tags, milestone);
			_analyticsProvider.SendEvent(milestoneEvent);
		}
	}
}
