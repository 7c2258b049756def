/*
 * Contract for rebuilding the sale warehouses and buying one sale by id.
 */
using System;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;

namespace zaltanix.inapp
{
	public interface ISalesSystem
	{
		void RefreshWarehouses();
		void Purchase( string saleId, Action<CallPurchaseSale> onSuccess, Action onError );
	}
}
