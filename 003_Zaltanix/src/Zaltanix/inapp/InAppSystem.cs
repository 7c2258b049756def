/*
 * Drives a real-money purchase of a store item through the native store and the game server, and
 * reports it to analytics. A Purchase overload stores one of two callback styles and the item.
 * CommonPurchase then hands the item's sku to the native in-app system. OnPurchaseFinished either
 * reports a native failure at once or, on success, sends the receipt to the server through
 * RequestInApp, after which VerifyInApp may ask the server to check the transaction id before the
 * sale reaches analytics. While LastPurchaseResult holds IN_PROCESS, new purchases are blocked
 * until a CallPurchaseEvent overload settles it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Zaltanix.Core.Analytics;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using zaltanix.kernel;
using Zenject;
using UnityEngine;
using System.Collections.Generic;

namespace zaltanix.inapp
{
	public class InAppSystem : MonoBehaviour, IInAppSystem, IInitializable
	{
		[Inject]
		private INativeInAppSystem _nativeInAppSystem;

		[Inject]
		private IAnalyticsProvider _analyticsProvider;

		[Inject]
		private RestartManager _restartManager;

		[Inject]
		private AnalyticsSettings _analyticsSettings;

		public PURCHASE_RESULT LastPurchaseResult { get; protected set; }
		public InAppStaticModel InApp { get; protected set; }

		private OnPurchase _purchaseFinishedAction;
		private OnPurchaseEnds _onPurchaseEnds;
		private string _context;

		[System.Obsolete("Purchase(InAppStaticModel, string, OnPurchase) method is deprecated, please use Purchase(InAppStaticModel, string, OnPurchaseEnds) instead.")]
		public void Purchase( InAppStaticModel inApp, string context, OnPurchase purchaseFinishedAction )
		{
			// Only one purchase runs at a time: while LastPurchaseResult is IN_PROCESS the request
			// is dropped and this callback is never invoked.
			if( LastPurchaseResult != PURCHASE_RESULT.IN_PROCESS )
			{
				_purchaseFinishedAction = purchaseFinishedAction;
				// Only one callback style is kept; clearing the other stops OnPurchaseFinished and
				// RequestInApp from reporting through both.
				_onPurchaseEnds = null;
				CommonPurchase( inApp, context );
			}
		}

		public void Purchase( InAppStaticModel inApp, string context, OnPurchaseEnds onPurchaseEnds )
		{
			if( LastPurchaseResult != PURCHASE_RESULT.IN_PROCESS )
			{
				_onPurchaseEnds = onPurchaseEnds;
				_purchaseFinishedAction = null;
				CommonPurchase( inApp, context );
			}
		}
		
		private void CommonPurchase( InAppStaticModel inApp, string context )
		{
			InApp = inApp;
			_context = context;

			// If the store catalogue is not loaded, the failure is reported synchronously, before
			// any analytics or native call, and the inactivity check is never turned off.
			if( !_nativeInAppSystem.areNativeInAppsLoaded )
			{
				LastPurchaseResult = PURCHASE_RESULT.ERROR;
				OnPurchaseFinished( PURCHASE_RESULT.ERROR );
				return;
			}

			LastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
			// The inactivity check stays off until a CallPurchaseEvent overload turns it back on.
			_restartManager.isInactivityCheckDisabled = true;
			TrackCheckoutInitiated();
			_nativeInAppSystem.Purchase( InApp.sku, OnPurchaseFinished );
		}

		private void TrackCheckoutInitiated()
		{
			// The Dictionary indexer throws KeyNotFoundException for an unknown key, so InApp.sku
			// must be one of the loaded nativeInApps keys; the same lookup recurs in RequestInApp
			// and the analytics helpers.
			NativeInApp sale = _nativeInAppSystem.nativeInApps[ InApp.sku ];
			CheckoutInitiatedEvent purchaseEvent = new CheckoutInitiatedEvent( InApp.code, InApp.id, sale.priceValue, sale.currencyCode );
			_analyticsProvider.SendEvent( purchaseEvent );
		}

		private void OnPurchaseFinished( PURCHASE_RESULT result )
		{
			if( result != PURCHASE_RESULT.SUCCESS )
			{
				if( _onPurchaseEnds != null )
				{
					// Native failures reach the new-style callback as a freshly resolved CallInApp
					// whose result uses the server's codes, -1 for cancel and 2 for any other
					// failure, so CallPurchaseEvent(CallInApp) maps them back exactly as it maps
					// server replies.
					CallInApp call = GameObject.FindObjectOfType<SceneContext>().Container.Resolve<CallInApp>();

					if( result == PURCHASE_RESULT.CANCEL )
					{
						call.result = -1;
					}
					else
					{
						call.result = 2;
					}

					CallPurchaseEvent(call);
				}
				if( _purchaseFinishedAction != null )
				{
					// The old-style callback gets the native system's own final result, CANCEL or
					// ERROR.
					CallPurchaseEvent( _nativeInAppSystem.lastPurchaseResult );
				}
 			}
			else
			{
				// A native success is not final: the server must accept the receipt before the
				// caller is told.
				RequestInApp();
			}
		}

		private void RequestInApp()
		{
			SceneContext sceneContext = GameObject.FindObjectOfType<SceneContext>();
			DiContainer container = sceneContext.Container;

			CallInApp call = container.Resolve<CallInApp>();
			call.inApp = InApp.id;
			call.receipt = _nativeInAppSystem.receipt;
			NativeInApp sale = _nativeInAppSystem.nativeInApps[ InApp.sku ];
			call.Idfa = GetIDFA();
			call.Quantity = sale.priceValue.ToString();
			call.QuantityStrign = sale.price;
			call.CurrencyCode = sale.currencyCode;
			call.PackName = InApp.id;

			// With an empty signature, call.key keeps whatever value it had when resolved from the
			// container.
			if ( !string.IsNullOrEmpty( _nativeInAppSystem.signature ) )
			{
				call.key = _nativeInAppSystem.signature;
			}
			call.Call(
			delegate( CallBase reply )
			{
				// Test-account purchases skip server verification and go straight to analytics
				// unless test purchase analytics are enabled, in which case they are verified like
				// real ones; a Google Play purchase with no order id, for example, lands in the
				// else branch when the setting is off.
				if( !(bool)_nativeInAppSystem.isTestAccount || (bool)_analyticsSettings.areTestPurchaseAnalyticsEnabled )
				{
					string tid = ( reply as CallInApp ).tid;
					VerifyInApp( tid, container );
				}
				else
				{
					SendEventsToAnalytics();
				}

				if( _purchaseFinishedAction != null )
				{
					CallPurchaseEvent( PURCHASE_RESULT.SUCCESS );
				}

				if( _onPurchaseEnds != null )
				{
					// The server reply itself carries the result code that
					// CallPurchaseEvent(CallInApp) turns into LastPurchaseResult.
					CallPurchaseEvent( reply as CallInApp );
				}
			},
			delegate( CallBase reply )
			{
				if( _purchaseFinishedAction != null )
				{
					CallPurchaseEvent( PURCHASE_RESULT.ERROR );
				}

				// On failure the reply is passed on unchanged; its result code decides what
				// LastPurchaseResult becomes.
				if( _onPurchaseEnds != null )
				{
					CallPurchaseEvent( reply as CallInApp );
				}
			});
		}

		public static string GetIDFA()
		{
			string idfa = "";
			try
			{
				return idfa;
			}
			catch ( System.Exception )
			{
				return SystemInfo.deviceModel;
			}
		}

		private void VerifyInApp( string tid, DiContainer container )
		{
			SendServerCheckStartedAnalytic( InApp );
			CallTestTid call = container.Resolve<CallTestTid>();
			call.tid = tid;
			call.Call(
			delegate( CallBase reply )
			{
				SendServerCheckSuccessAnalytic( InApp );

				// The sale reaches analytics only when the server reports the transaction as
				// valid; a successful call with v false still logs a server success but no sale.
				if( call.v )
				{
					SendEventsToAnalytics();
				}
			},
			delegate( CallBase reply )
			{
				// Any error code converts to the enum; a code with no named member, such as 500,
				// prints as the plain number in the analytics fields.
				EServerCheckError error = ( EServerCheckError )reply.errorCode;
				SendServerCheckFailedAnalytic( InApp, error );
			});
		}

		[System.Obsolete("CallPurchaseEvent(PURCHASE_RESULT) method is deprecated, please use CallPurchaseEvent(CallInApp) instead.")]
		private void CallPurchaseEvent( PURCHASE_RESULT purchaseResult )
		{
			_restartManager.isInactivityCheckDisabled = false;
			LastPurchaseResult = purchaseResult;

			if( _purchaseFinishedAction != null )
			{
				_purchaseFinishedAction( LastPurchaseResult );
			}
		}

		private void CallPurchaseEvent( CallInApp call )
		{
			_restartManager.isInactivityCheckDisabled = false;

			// Only -1, 1 and 2 change LastPurchaseResult; any other code keeps the previous value,
			// which during a purchase is IN_PROCESS and keeps later Purchase calls blocked.
			switch ( call.result )
			{
				case -1:
					LastPurchaseResult = PURCHASE_RESULT.CANCEL;
					break;
                
				case 1:
					LastPurchaseResult = PURCHASE_RESULT.SUCCESS;
					break;

				case 2:
					LastPurchaseResult = PURCHASE_RESULT.ERROR;
					break;
			}

			if( _onPurchaseEnds != null )
			{
				_onPurchaseEnds( call );
			}
		}

		/// <summary>
		/// Sends, in order, a design event under the purchase context, the price debug event, a
		/// business event with price, receipt and signature, then one resource addition for each
		/// granted resource.
		/// </summary>
		private void SendEventsToAnalytics()
		{
			Dictionary<string, string> fields = new Dictionary<string, string>( );
			string[] hierarchy =
			{
				_context,
				"InApp"
			};

			DesignEvent designEvent = new DesignEvent(InApp.id, fields, hierarchy );
			_analyticsProvider.SendEvent( designEvent );

			SendInAppDebugEvent(InApp);

			NativeInApp sale = _nativeInAppSystem.nativeInApps[ InApp.sku ];

			BusinessEvent businessEvent = new BusinessEvent(
				InApp.code,
				InApp.id,
				sale.priceValue,
				sale.price,
				sale.currencyCode,
				_context,
				_nativeInAppSystem.receipt,
				_nativeInAppSystem.signature );

			_analyticsProvider.SendEvent( businessEvent );

			int count = InApp.GetResourcesCount( );
			for( int i = 0; i < count; i++ )
			{
				string type = InApp.GetResourceType( i );
				int amount = InApp.GetResourceAmount( i );
				// Placeholder rows are skipped: for resources (gems, 100) and (-, 0), only the
				// gems addition is sent.
				if( amount >= 1 &&
					!string.IsNullOrEmpty( type ) &&
					type != "-" )
				{
					ResourceEvent resourceEvent = new ResourceEvent( ResourceEvent.EType.Addition, _context,
										InApp.id, amount, type );
					_analyticsProvider.SendEvent( resourceEvent );
				}
			}
		}

		private void SendInAppDebugEvent(InAppStaticModel inApp)
		{
			NativeInApp sale = _nativeInAppSystem.nativeInApps[ InApp.sku ];
			
			string[] hierarchy =
			{
				"InApps",
				"Debug",
				"Price Check",
				inApp.code
			};
			
			// The event name joins the numeric price and currency code, so 4.99 and USD give "4.99
			// USD".
			DesignEvent designEvent = new DesignEvent(sale.priceValue + " " + sale.currencyCode, null, hierarchy );

			_analyticsProvider.SendEvent( designEvent );
		}

		private void SendServerCheckStartedAnalytic( InAppStaticModel inApp )
		{
			Dictionary<string, string> fields = new Dictionary<string, string>( );

			string[] hierarchy =
			{
				"InApps",
				"Server",
				"Started"
			};

			DesignEvent designEvent = new DesignEvent(inApp.id, fields, hierarchy );
			_analyticsProvider.SendEvent( designEvent );
		}

		private void SendServerCheckSuccessAnalytic( InAppStaticModel inApp )
		{
			Dictionary<string, string> fields = new Dictionary<string, string>( );

			string[] hierarchy =
			{
				"InApps",
				"Server",
				"Success"
			};

			DesignEvent designEvent = new DesignEvent(inApp.id, fields, hierarchy);
			_analyticsProvider.SendEvent( designEvent );
		}

		private void SendServerCheckFailedAnalytic( InAppStaticModel inApp, EServerCheckError error )
		{
			Dictionary<string, string> fields = new Dictionary<string, string>( )
			{
				{ "error:", error.ToString() }
			};

			string[] hierarchy =
			{
				"InApps",
				"Server",
				"Failed"
			};

			DesignEvent designEvent = new DesignEvent(inApp.id, fields, hierarchy);
			_analyticsProvider.SendEvent( designEvent );

			ErrorEvent errorEvent = new ErrorEvent(error.ToString(), ErrorEvent.ESeverity.Info, "Failed to check InApp purchase of " + inApp.id + " with the server.");
			_analyticsProvider.SendEvent( errorEvent );
		}
		
		public void Initialize()
		{
			// Any value other than IN_PROCESS lets the first Purchase through.
			LastPurchaseResult = PURCHASE_RESULT.SUCCESS;
		}

		public enum EServerCheckError
		{
			NotFound = 800,
			InvalidReceipt = 803,
		}
	}
}
