using System;
using System.Collections.Generic;

namespace zaltanix.resources
{
	/// <summary>
	/// The player's amount of each resource, and the rates that turn resources into the premium
	/// currency. Unknown ids, "none" among them, hold 0.
	/// </summary>
	public class ResourcesWarehouse
	{
		private Dictionary<string, int> amounts = new Dictionary<string, int>();
		private Dictionary<string, double> premiumRates = new Dictionary<string, double>();
		private string premiumId;

		public ResourcesWarehouse()
		{
		}

		public void InitWithArray(haxe.root.Array resources)
		{
			premiumRates.Clear();
			premiumId = null;
			for (int i = 0; i < resources.length; i++)
			{
				ResourceStaticModel resource = (ResourceStaticModel)resources.__get(i);
				premiumRates[resource.id] = resource.premium_rate;
				if (resource.premium && premiumId == null)
				{
					premiumId = resource.id;
				}
			}
		}

		public int Get(string id)
		{
			int amount;
			return id != null && amounts.TryGetValue(id, out amount) ? amount : 0;
		}

		public void Set(string id, int amount)
		{
			amounts[id] = amount;
		}

		public void Spend(string id, int amount)
		{
			Set(id, Get(id) - amount);
		}

		public void Store(string id, int amount)
		{
			Set(id, Get(id) + amount);
		}

		public string GetPremiumId()
		{
			return premiumId;
		}

		public int GetPremium()
		{
			return Get(premiumId);
		}

		/// <summary>
		/// Rounded up, so any part of a unit costs a whole premium unit. Nothing to convert, or a
		/// resource without a rate, costs nothing.
		/// </summary>
		public int CalculateConversionToPremium(string id, int amount)
		{
			double rate;
			if (amount <= 0 || id == null || !premiumRates.TryGetValue(id, out rate))
			{
				return 0;
			}
			return (int)Math.Ceiling(amount * rate);
		}
	}
}
