using System;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using Zenject;

namespace zaltanix.inapp
{
	/// <summary>
	/// The player's timed sales: the warehouse holds one ISale per sale of the player model, and a
	/// purchase pays the sale's in-app through the store before the server grants it.
	/// </summary>
	public class SalesSystem : ISalesSystem
	{
		[Inject( Id = "localplayer" )] private IGameDynamicModel _gameDynamicModel;
		[Inject] private IWarehouse<ISale> _salesWarehouse;
		[Inject] private SaleFactory _saleFactory;
		[Inject] private IInAppSystem _inAppSystem;
		[Inject] private CallPurchaseSale.Factory _callPurchaseSaleFactory;

		public void RefreshWarehouses()
		{
			_salesWarehouse.Clear();
			foreach( string id in _gameDynamicModel.Sales )
			{
				var sale = _saleFactory.Create();
				sale.AssociateWith( _gameDynamicModel.GetSale( id ) );
				_salesWarehouse.Register( id, sale );
			}
			_salesWarehouse.ResolvePending();
		}

		public void Purchase( string saleId, Action<CallPurchaseSale> onSuccess, Action onError )
		{
			ISale sale = _salesWarehouse.Find( saleId );
			_inAppSystem.Purchase( sale.InApp, "sale", call =>
			{
				if( call == null || _inAppSystem.LastPurchaseResult != PURCHASE_RESULT.SUCCESS )
				{
					onError();
					return;
				}

				CallPurchaseSale purchase = _callPurchaseSaleFactory.Create();
				purchase.AddParameter( "sale", saleId );
				purchase.Call( done => onSuccess( purchase ), failed => onError() );
			} );
		}
	}
}
