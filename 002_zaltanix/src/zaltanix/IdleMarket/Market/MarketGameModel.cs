/*
 * Holds a market's runtime state as plain public fields, plus production totals and shop lookups
 * computed from that state. zones maps ids to generator models, and generatorControllers maps the
 * same ids to controllers; parking and checkout zones are found through fixed id strings. The
 * shops array caches the shop-type zones. CreateShopsCache must fill it before any count, index or
 * neighbour lookup runs, since all of these read shops.Length.
 */
using System.Collections.Generic;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Marketing;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Parking;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Quests;
using UnityEngine;

namespace Zaltanix.IdleMarket.Market
{
	public class MarketEvolutionModel
	{
		public int id;
		public double price;
		public double multiplier;
		public string scene;
	}
	
	public class MarketModel
	{
		public int evolution;
		public int currentArena;
		public int marketType = 1;
		public bool readyToEvolve;
		public int timestamp;
		public double money;
		public double moneyPending;
				
		public int finishVideoPowerUpTimestamp;
		public bool videoPrizeToCollect;
		public int videosWatchedForAdCampaign;
		
		public int finishMarketingTimestamp;
		public MarketingStaticModel.MarketingType lastMarketingId;
		
		public int customersServed;
		
		public float elapsedTime;
		public Dictionary<string, double> statistics = new Dictionary<string, double>();
		/// <summary>
		/// Fixed at three quest slots; every entry starts as null.
		/// </summary>
		public CurrentQuestModel[] activeQuests = new CurrentQuestModel[3];
		public Dictionary<string, GeneratorModel> zones = new Dictionary<string, GeneratorModel>();
		public Dictionary<string, GeneratorControllerBase> generatorControllers = new Dictionary<string, GeneratorControllerBase>();
		public GeneratorModel[] shops;
		public Dictionary<int, PeopleModel> people = new Dictionary<int, PeopleModel>();
		public List<int> toiletUsersID = new List<int>();
		public List<int> queueNextZone = new List<int>();
		public List<int> queueCheckout = new List<int>();
		public int peopleCounter;
		public int InParkingCounter;
		public int shopsBuilded;
		public double costMultiplier = 1d;
		public double evolutionMultiplier = 1d;

		public GeneratorModel parkingModel
		{
			// Uses the dictionary indexer, so reading throws KeyNotFoundException when there is no
			// PARKING zone.
			get => zones["PARKING"];
			set => zones["PARKING"] = value;
		}

		public ParkingController parkingController => (ParkingController) generatorControllers["PARKING"];

		/// <summary>
		/// Counts every checkout zone, whether built or not.
		/// </summary>
		public int MaxCashiers
		{
			get
			{
				int count = 0;
				foreach (GeneratorModel current in zones.Values)
					if (current.isCheckout)
						count++;
				return count;
			}
		}

		public int ShopsBuiltCount
		{
			get
			{
				int count = 0;
				for (int i = 0; i < shops.Length; i++)
				{
					if (shops[i].IsBuilt) count++;
				}
				return count;
			}
		}

		/// <summary>
		/// Sums the per-minute profits of parking, entry and rides; the per-second value divides
		/// that sum by 60.
		/// </summary>
		public double TotalProductionPerMinute => CalculateParkingProfits() + CalculateEntryProfits() + CalculateRidesProfits();
		public double TotalProductionPerSecond => TotalProductionPerMinute / 60;

		public double CalculateParkingProfits()
		{
			return parkingController.GetGoldPerSec() * 60;
		}

		public double CalculateEntryProfits()
		{
			// The ticket price comes from SECURITY1 and depends on how many shops are built;
			// without that zone, entry profit is 0.
			zones.TryGetValue("SECURITY" + 1, out var shop);
			if (shop == null)
				return 0;
			
			var shopsBuiltCount = ShopsBuiltCount;
			var profit = shop.GetTicketCost(shopsBuiltCount);
			var maxActiveCashiers = MarketConfigurationStaticModel.maxCashiers;
			// Each missing or unbuilt checkout lowers the limit to one below its index, and the
			// highest such index decides the final limit. The second loop also stops at the first
			// gap. Example with four slots where 1 and 3 are built: the limit ends at 3, but the
			// sum stops at slot 2 and counts only SECURITY1.
			for (int i = 1; i <= MarketConfigurationStaticModel.maxCashiers; i++)
			{
				zones.TryGetValue("SECURITY" + i, out var checkout);
				if (checkout == null || checkout.level <= 0)
					maxActiveCashiers = i - 1;
			}
			float totalProduction = 0;
			for (int i = 1; i <= maxActiveCashiers; i++)
			{
				zones.TryGetValue("SECURITY" + i, out var checkout);
				if (checkout == null || checkout.level <= 0) break;
				totalProduction += (float)checkout.GetCurrentProduction();
			}
			return totalProduction * profit;
		}

		/// <summary>
		/// For each built shop, client capacity is summed over its employees. Production times
		/// capacity is turned into a per-minute value by multiplying by 60 and dividing by the
		/// amusement animation duration.
		/// </summary>
		public double CalculateRidesProfits()
		{
			var contribution = 0d;
			foreach (var current in zones.Values)
			{
				if (current.isShop && current.IsBuilt)
				{
					var gameCapacity = 0;
					generatorControllers.TryGetValue(current.id, out var controller);
					for (var i = 0; i < current.TotalEmployees; i++)
					{
						gameCapacity += controller.GetClientsCapacity(i);
					}

					contribution += (current.GetCurrentProduction() * gameCapacity * 60) / controller.View.GetAmusementAnimationDuration();
				}
			}

			return contribution;
		}

		public void CreateShopsCache()
		{
			List<GeneratorModel> shopsCache = new List<GeneratorModel>();
			foreach(var current in zones.Values)
			{
				if (current.isShop)
				{
					shopsCache.Add(current);
				}
			}
			// Order follows the enumeration of zones, and the neighbour lookups below rely on this
			// order.
			shops = shopsCache.ToArray();
		}

		public int IndexOfShop(string shopType)
		{
			for (int i = 0; i < shops.Length; i++)
			{
				if (shops[i] != null && shops[i].id == shopType)
				{
					return i;
				}
			}
			return -1;
		}

		public GeneratorModel GetShop(int index)
		{
			if (index < 0) return null;
			if (index >= shops.Length) return null;

			return shops[index];
		}
		
		/// <summary>
		/// Checks only the adjacent slot: returns true when slot shopIndex+1 exists and is built,
		/// without looking any further.
		/// </summary>
		public bool HasNextSellingPoint(int shopIndex) {
			if (shopIndex < 0) return false;
			if (shopIndex >= shops.Length) return false;

			// next shop on array is already built
			bool hasNext = false;
			GeneratorModel shopNext = GetShop(shopIndex + 1);
			if(shopNext != null && shopNext.IsBuilt)
				hasNext = true;

			return hasNext;
		}

		public bool HasPreviousSellingPoint(int shopIndex)
		{
			if (shopIndex < 0) return false;
			if (shopIndex >= shops.Length) return false;

			// previous shop on array is already built
			bool hasNext = false;
			GeneratorModel shopNext = GetShop(shopIndex - 1);
			if (shopNext != null && shopNext.IsBuilt)
				hasNext = true;

			return hasNext;
		}
		
		public bool HasNextSellingPoint(GeneratorModel current) {
			return FindNextBuiltShop(current) != null;
		}

		public bool HasPreviousSellingPoint(GeneratorModel current) {
			return FindPreviousBuiltSellingPoint(current) != null;
		}

		public GeneratorModel FindNextBuiltShop(GeneratorModel shop)
		{
			if (shop == null)
				return null;
			// A shop missing from the cache gives IndexOfShop -1, so the next index is 0 and the
			// first shop is returned if it is built. The previous-shop lookup gets -2 and returns
			// null.
			var shopIndex = IndexOfShop(shop.id) + 1;
			var nextShop = GetShop(shopIndex);
			if (nextShop != null && !nextShop.IsBuilt)
			{
				nextShop = null;
			}
			return nextShop;
		}

		public GeneratorModel FindPreviousBuiltSellingPoint(GeneratorModel shop)
		{
			if (shop == null)
				return null;
			var shopIndex = IndexOfShop(shop.id) - 1;
			var nextShop = GetShop(shopIndex);
			if (nextShop != null && !nextShop.IsBuilt)
			{
				nextShop = null;
			}
			return nextShop;
		}
	}
}
