/*
 * Buys an item with in-game resources through a single server call, with no native store step.
 * Purchase stores one of two callback styles, CommonPurchase marks LastPurchaseResult IN_PROCESS,
 * and RequestInGame sends the item id. The server reply sets SUCCESS or ERROR and invokes
 * whichever callback was stored, and analytics go out only after a successful reply.
 */
using Zaltanix.Core.Analytics;
using zaltanix.corebase;
using zaltanix.coreserver.calls.inapp;
using Zenject;
using System.Collections.Generic;

namespace zaltanix.inapp
{
	public class InGameSystem : IInGameSystem, IInitializable
	{
		public InGameStaticModel InGame { get; protected set; }
		public PURCHASE_RESULT LastPurchaseResult { get; protected set; }

		[Inject]
		private IAnalyticsProvider _analyticsProvider;

		private string _context;
		private OnPurchase _purchaseFinishedAction;
		private OnInGamePurchaseEnds _onPurchaseEnds;

		[System.Obsolete("Purchase(InGameStaticModel, string, OnPurchase) method is deprecated, please use Purchase(InAppStaticModel, string, OnInGamePurchaseEnds) instead.")]
		public void Purchase( InGameStaticModel inGame, string context, OnPurchase purchaseFinishedAction )
		{
			// Calls made while a purchase is IN_PROCESS are dropped, and their callback is never
			// invoked.
			if( LastPurchaseResult != PURCHASE_RESULT.IN_PROCESS )
			{
				_purchaseFinishedAction = purchaseFinishedAction;
				_onPurchaseEnds = null;
				CommonPurchase( inGame, context );
			}
		}

		public void Purchase( InGameStaticModel inGame, string context, OnInGamePurchaseEnds onPurchaseEnds )
		{
			if( LastPurchaseResult != PURCHASE_RESULT.IN_PROCESS )
			{
				_onPurchaseEnds = onPurchaseEnds;
				_purchaseFinishedAction = null;
				CommonPurchase( inGame, context );
			}
		}
		
		private void CommonPurchase( InGameStaticModel inGame, string context )
		{
			_context = context;
			InGame = inGame;
			LastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
			RequestInGame();
		}

		private void RequestInGame()
		{
			CallInGame call = UnityEngine.Object.FindObjectOfType<SceneContext>().Container.Resolve<CallInGame>();
			call.inGame = InGame.id;
			// LastPurchaseResult is set before the callbacks run, so a callback that starts
			// another purchase is not blocked by the guard.
			call.Call(
				delegate( zaltanix.coreserver.calls.CallBase callData )
				{
					LastPurchaseResult = PURCHASE_RESULT.SUCCESS;
					SendEvents();

					if( _purchaseFinishedAction != null )
					{
						_purchaseFinishedAction( LastPurchaseResult );
					}

					if( _onPurchaseEnds != null )
					{
						_onPurchaseEnds( callData as CallInGame );
					}
				},
				delegate( zaltanix.coreserver.calls.CallBase callData )
				{
					LastPurchaseResult = PURCHASE_RESULT.ERROR;

					if( _purchaseFinishedAction != null )
					{
						_purchaseFinishedAction( LastPurchaseResult );
					}

					if( _onPurchaseEnds != null )
					{
						_onPurchaseEnds( callData as CallInGame );
					}
				});
		}

		private void SendEvents()
		{
			Dictionary<string, string> fields = new Dictionary<string, string>( );
			string[] hierarchy =
			{
				_context,
				"InGame"
			};

			DesignEvent designEvent = new DesignEvent(InGame.id, fields, hierarchy );
			_analyticsProvider.SendEvent( designEvent );

			// A successful trade is logged as two resource events, amount of resource taken away
			// and then amount_result of result_resource added; 50 coins for 1 key gives a
			// subtraction of 50 coins and an addition of 1 key.
			ResourceEvent resourceEvent = new ResourceEvent(ResourceEvent.EType.Substraction, _context,
				InGame.id, InGame.amount, InGame.resource);
			_analyticsProvider.SendEvent( resourceEvent );

			resourceEvent = new ResourceEvent(ResourceEvent.EType.Addition, _context,
				InGame.id, InGame.amount_result, InGame.result_resource);
			_analyticsProvider.SendEvent( resourceEvent );
		}

		public void Initialize()
		{
			// Any value other than IN_PROCESS lets the first Purchase through.
			LastPurchaseResult = PURCHASE_RESULT.SUCCESS;
		}
	}
}
