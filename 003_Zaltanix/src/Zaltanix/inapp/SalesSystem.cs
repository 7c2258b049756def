using System;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using Zenject;

namespace zaltanix.inapp
{
	/// <summary>
	/// The player's sales: kept in the sales warehouse from the dynamic model, and bought with
	/// real money through the in-app system before the server hands out the sale.
	/// </summary>
	public class SalesSystem : ISalesSystem
	{
		private const string PURCHASE_CONTEXT = "Sale";

		[Inject(Id = "localplayer")]
		private IGameDynamicModel _gameDynamicModel;
		[Inject]
		private IWarehouse<ISale> _salesWarehouse;
		[Inject]
		private SaleFactory _saleFactory;
		[Inject]
		private IInAppSystem _inAppSystem;
		[Inject]
		private CallFactory _callFactory;

		public void RefreshWarehouses()
		{
			_salesWarehouse.Clear();
			foreach( string id in _gameDynamicModel.Sales ) {
				SaleDynamicModel dynamicModel = _gameDynamicModel.GetSale( id );
				if( dynamicModel != null ) {
					ISale sale = _saleFactory.Create();
					sale.AssociateWith( dynamicModel );
					_salesWarehouse.Register( id, sale );
				}
			}
			_salesWarehouse.ResolvePending();
		}

		/// <summary>
		/// The sale is bought with its in-app product; only a paid purchase asks the server for
		/// the sale. A sale that is unknown or has no product fails at once.
		/// </summary>
		public void Purchase( string saleId, Action<CallPurchaseSale> onSuccess, Action onError )
		{
			ISale sale = _salesWarehouse.Find( saleId );
			if( sale == null || sale.InApp == null ) {
				onError();
				return;
			}

			_inAppSystem.Purchase( sale.InApp, PURCHASE_CONTEXT, delegate {
				if( _inAppSystem.LastPurchaseResult != PURCHASE_RESULT.SUCCESS ) {
					onError();
					return;
				}

				CallPurchaseSale call = _callFactory.Create<CallPurchaseSale>();
				call.AddParameter( "id", saleId );
				call.Call( ok => onSuccess( (CallPurchaseSale)ok ), fail => onError() );
			} );
		}
	}
}
