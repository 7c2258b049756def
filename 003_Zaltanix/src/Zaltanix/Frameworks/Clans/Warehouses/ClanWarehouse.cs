/*
 * Warehouse of clan models whose reference resolution accepts every model without linking
 * anything.
 */
using zaltanix.corebase;
using Zaltanix.Frameworks.Clans.Model;

namespace Zaltanix.Frameworks.Clans.Warehouses
{
	public class ClanWarehouse : DataWarehouse<IClan>
	{
		protected override bool ResolveReferences(IClan model)
		{
			return true;
		}
	}

}
