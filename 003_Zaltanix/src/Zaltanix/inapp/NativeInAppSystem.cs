/*
 * Runs the device side of a store purchase and reports each step to analytics. The abstract base
 * owns the retry loop: Purchase resets the try count, ForcePurchase calls the platform's
 * DoPurchase, and the WaitForPurchase coroutine polls lastPurchaseResult every frame until it
 * leaves IN_PROCESS. It retries on ERROR and otherwise reports the outcome and invokes the
 * callback. The App Store, Google Play and fallback subclasses start the store flow and write
 * lastPurchaseResult, receipt, signature and isTestAccount, which the base and InAppSystem read.
 * Initialize must run before Purchase, because settings and analyticsProvider are resolved there.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Zaltanix.Core.Analytics;
using Zaltanix.Frameworks.Assertion.Systems;
using zaltanix.kernel;
using Zenject;
using UnityEngine;
using Prime31;

namespace zaltanix.inapp
{	
	public abstract class NativeInAppSystem : MonoBehaviour, INativeInAppSystem
	{
		[HideInInspector]
		public InAppSettings settings { get; protected set; }

		public Dictionary<string, NativeInApp> nativeInApps { get; protected set; }
		public Dictionary<string, INativeSubscription> nativeSubcriptions { get; protected set; }
		public bool areNativeInAppsLoaded { get; protected set; }
		public PURCHASE_RESULT lastPurchaseResult { get; protected set; }
		public string receipt { get; protected set; }
		public string signature { get; protected set; }
		public ObscuredBool isTestAccount { get; protected set; }
		public string[] Skus{ get; protected set; }

		[Inject]
		private RestartManager _restartManager;

		[Inject]
		protected IAnalyticsProvider analyticsProvider;

		private int _tries;
		private string _lastPurchaseSku;
		protected float _retryDelay;
		private Coroutine _waitForPurchaseCoroutine;
		private OnPurchase _purchaseCallback;

		public virtual void Initialize()
		{
			DortanorLog.Log( "#InApp# Initialize" );

			// Container lookups and new dictionaries happen only on the first call; later calls
			// keep the loaded catalogue but still reset lastPurchaseResult.
			if( nativeInApps == null )
			{
				DiContainer container = ProjectContext.Instance.Container;
				settings = container.Resolve<InAppSettings>();
				analyticsProvider = container.Resolve<IAnalyticsProvider>();

				nativeInApps = new Dictionary<string,NativeInApp>();
				nativeSubcriptions = new Dictionary<string,INativeSubscription>();
			}

			// ERROR rather than IN_PROCESS, so the first Purchase is accepted.
			lastPurchaseResult = PURCHASE_RESULT.ERROR;
		}

		public virtual void RequestInAppsData()
		{
			DortanorLog.Log( "#InApp# RequestInAppsData" );
			// Until areNativeInAppsLoaded is set true again, InAppSystem reports every purchase as
			// ERROR without calling Purchase.
			areNativeInAppsLoaded = false;
		}

		public void Purchase( string sku, OnPurchase newPurchaseCallback )
		{
			// While a purchase is IN_PROCESS a new request is ignored and its callback is never
			// called.
			if( lastPurchaseResult != PURCHASE_RESULT.IN_PROCESS )
			{
				SendInAppPurchaseStartAnalytic(sku);

				_purchaseCallback = newPurchaseCallback;
				// Attempts are counted from zero; ForcePurchase increments before each attempt, so
				// the first attempt is try 1.
				_tries = 0;
				_retryDelay = settings.initialRetryDelay;
				_lastPurchaseSku = sku;
				ForcePurchase( sku );
			}
		}

		protected abstract void DoPurchase( string productId );

		protected IEnumerator RetryRequestInAppsData( float time )
		{
			yield return new WaitForSeconds( time );
			RequestInAppsData();
		}

		protected void ForcePurchase( string productId )
		{
			DortanorLog.Log( "ForcePurchase productId: " + productId );
			_tries++;

			// The minimized check stays off for the whole purchase, retries included, until
			// WaitAndEnableMinimizedCheck turns it back on.
			_restartManager.isMinimizedCheckDisabled = true;

			SendInAppPurchaseTryAnalytic(productId, _tries);
			// DoPurchase runs before the coroutine starts, so the subclass has already set
			// IN_PROCESS or a final result when WaitForPurchase first reads it. Unity runs a
			// coroutine up to its first yield inside StartCoroutine, so when DoPurchase settles
			// the result at once, as NativeInAppSystemOther does, the callback fires before
			// ForcePurchase returns.
			DoPurchase( productId );
			// Stopping any previous waiter keeps a single coroutine watching lastPurchaseResult.
			StopWaitForPurchase();
			_waitForPurchaseCoroutine = StartCoroutine( WaitForPurchase() );
		}

		private IEnumerator WaitForPurchase()
		{
			while( lastPurchaseResult == PURCHASE_RESULT.IN_PROCESS )
			{
				yield return null;
			}

			// Only ERROR is retried; CANCEL and SUCCESS end at once. With maxPurchaseTries 2,
			// failing attempts 1 and 2 are retried and attempt 3 ends the loop, so
			// maxPurchaseTries + 1 attempts are made in all.
			if( lastPurchaseResult == PURCHASE_RESULT.ERROR &&
				_tries <= settings.maxPurchaseTries )
			{
				ForcePurchase( _lastPurchaseSku );
			}
			else
			{
				switch (lastPurchaseResult)
				{
					case PURCHASE_RESULT.SUCCESS:
						SendInAppPurchaseSuccessAnalytic(_lastPurchaseSku);
						break;
					case PURCHASE_RESULT.ERROR:
						SendInAppPurchaseFailedAnalytic(_lastPurchaseSku);
						break;
					case PURCHASE_RESULT.CANCEL:
						SendInAppPurchaseCanceledAnalytic(_lastPurchaseSku);
						break;
				}

				DortanorLog.Log( "purchase receipt: " + receipt + ", key: " + signature );
				// The minimized check comes back one frame after the result, not in the same
				// frame.
				StartCoroutine( WaitAndEnableMinimizedCheck() );

				// The callback gets only the final result, never an intermediate ERROR that was
				// retried.
				if( _purchaseCallback != null )
				{
					_purchaseCallback( lastPurchaseResult );
				}
			}

			DortanorLog.Log( "Purchase finished" );
		}

		private IEnumerator WaitAndEnableMinimizedCheck()
		{
			yield return null;
			_restartManager.isMinimizedCheckDisabled = false;
		}

		private void StopWaitForPurchase()
		{
			if( _waitForPurchaseCoroutine != null )
			{
				StopCoroutine( _waitForPurchaseCoroutine );
				_waitForPurchaseCoroutine = null;
			}
		}

		private void SendInAppPurchaseStartAnalytic(string sku)
		{
			string[] hierarchy =
			{
				"InApps",
				"Client",
				"Start"
			};

			Dictionary<string, string> fields = new Dictionary<string, string>(){
				{ "sku", sku }
			};

			DesignEvent designEvent = new DesignEvent(sku, fields, hierarchy );
			analyticsProvider.SendEvent( designEvent );
		}

		private void SendInAppPurchaseTryAnalytic(string sku, int tries)
		{
			string[] hierarchy =
			{
				"InApps",
				"Client",
				"Try"
			};

			Dictionary<string, string> fields = new Dictionary<string, string>(){
				{ "sku", sku },
				{ "tries", tries.ToString() }
			};

			DesignEvent designEvent = new DesignEvent(sku, fields, hierarchy );
			analyticsProvider.SendEvent( designEvent );
		}

		private void SendInAppPurchaseSuccessAnalytic(string sku)
		{
			string[] hierarchy =
			{
				"InApps",
				"Client",
				"Success"
			};

			Dictionary<string, string> fields = new Dictionary<string, string>(){
				{ "sku", sku }
			};

			DesignEvent designEvent = new DesignEvent(sku, fields, hierarchy );
			analyticsProvider.SendEvent( designEvent );
		}

		private void SendInAppPurchaseFailedAnalytic(string sku)
		{
			string[] hierarchy =
			{
				"InApps",
				"Client",
				"Failed"
			};

			Dictionary<string, string> fields = new Dictionary<string, string>(){
				{ "sku", sku }
			};

			DesignEvent designEvent = new DesignEvent(sku, fields, hierarchy );
			analyticsProvider.SendEvent( designEvent );
		}

		private void SendInAppPurchaseCanceledAnalytic(string sku)
		{
			string[] hierarchy =
			{
				"InApps",
				"Client",
				"Canceled"
			};

			Dictionary<string, string> fields = new Dictionary<string, string>(){
				{ "sku", sku }
			};

			DesignEvent designEvent = new DesignEvent(sku, fields, hierarchy );
			analyticsProvider.SendEvent( designEvent );
		}
	}

	public class NativeInAppSystemAppStore : NativeInAppSystemPrime31
	{
		public enum EError
		{
			LoginCancelled = -2,
			Unknown = 0,
			ClientInvalid = 1,
			PaymentCancelled = 2,
			PaymentInvalid = 3,
			PaymentNotAllowed = 4,
			ProductNotAvailable = 5,
			PermissionDenied = 6,
			NetworkConnectionFailed = 7,
			PermissionRevoked = 8,
			TimedOut = -1001,
			CannotFindHost = -1003,
			CannotConnectToHost = -1004,
			NetworkConnectionLost = -1005,
			NotConnectedtoInternet = -1009,
			SecureConnectionFailed = -1200,
		}

		private string _sku;

		/// <summary>
		/// Product data is requested right after initialization, whereas the Google Play variant
		/// waits for billing support.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			RequestInAppsData();
		}

		protected override void DoPurchase( string sku )
		{
			_sku = sku;
			lastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
			SendNativeInAppStartedAnalytic(sku);
		}

		protected override void OnInAppsDataReceived( Dictionary<string, NativeInApp> products )
		{
		}

		private void SendNativeInAppStartedAnalytic(string productId)
		{
			string[] hierarchy =
			{
				"InApps",
				"Native",
				"Started"
			};
			
			DesignEvent designEvent = new DesignEvent(productId, null, hierarchy );
			analyticsProvider.SendEvent( designEvent );
		}

		private void SendNativeInAppSuccessAnalytic(string productId)
		{
			string[] hierarchy =
			{
				"InApps",
				"Native",
				"Success"
			};
			
			DesignEvent designEvent = new DesignEvent(productId, null, hierarchy );
			analyticsProvider.SendEvent( designEvent );
		}

		private void SendNativeInAppCanceledAnalytic(string productId)
		{
			string[] hierarchy =
			{
				"InApps",
				"Native",
				"Canceled"
			};
			
			DesignEvent designEvent = new DesignEvent(productId, null, hierarchy );
			analyticsProvider.SendEvent( designEvent );
		}

		private void SendNativeInAppErrorAnalytic(string sku, EError error)
		{
			string message = string.Format( "Failed to purchase {0} with error: {1}", _sku, error );
			
			ErrorEvent errorEvent = new ErrorEvent("FAILED_INAPP_" + sku, ErrorEvent.ESeverity.Info, message );
			analyticsProvider.SendEvent( errorEvent );
			
			string[] hierarchy =
			{
				"InApps",
				"Native",
				"Failed"
			};
			
			DesignEvent designEvent = new DesignEvent(sku, null, hierarchy );
			analyticsProvider.SendEvent( designEvent );
		}
	}

	public class NativeInAppSystemGooglePlay : NativeInAppSystemPrime31
	{
		[Inject]
		private IAssertionSystem _assertion;

		public override void Initialize()
		{
			base.Initialize();

			if ( settings.enableLibraryLogs )
			{
				GoogleIAB.enableLogging( true );
			}

			// Product data is requested only after the plugin reports billing as supported.
			GoogleIABManager.billingSupportedEvent += OnGooglePlayBillingSupported;
			GoogleIABManager.billingNotSupportedEvent += OnGooglePlayBillingNotSupported;
		}

		private void OnGooglePlayBillingSupported()
		{
			RequestInAppsData();
		}

		private void OnGooglePlayBillingNotSupported( string error )
		{
			_assertion.IsTrue( string.IsNullOrEmpty( error ), "InApp purchase not supported. Error: " + error, EErrorMode.OnFalse );
		}

		protected override void DoPurchase( string sku )
		{
			lastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;

			// Handlers are attached per purchase and both are removed by whichever fires first, so
			// repeated purchases never stack duplicate handlers.
			GoogleIABManager.purchaseSucceededEvent += OnGooglePlayPurchaseSuccess;
			GoogleIABManager.purchaseFailedEvent += OnGooglePlayPurchaseError;

			GoogleIAB.purchaseProduct( sku );
		}

		public void OnGooglePlayPurchaseSuccess( GooglePurchase _purchase )
		{
			UnsubscribeGooglePlayPurchase();
			// Consuming the product lets the same sku be bought again.
			GoogleIAB.consumeProduct( _purchase.productId );

			receipt = _purchase.originalJson;
			signature = _purchase.signature;

			// A purchase without an order id counts as a test account, which InAppSystem uses to
			// decide whether the server verifies it.
			if ( string.IsNullOrEmpty( _purchase.orderId ) )
			{
				isTestAccount = true;
			}
			else
			{
				isTestAccount = false;
			}

			lastPurchaseResult = PURCHASE_RESULT.SUCCESS;
		}

		public void OnGooglePlayPurchaseError( string error, int responseCode )
		{
			UnsubscribeGooglePlayPurchase();

			// Only an error text containing "response: -1002" counts as ERROR, which the base
			// retries; every other failure becomes CANCEL and ends the purchase without a retry.
			if (error.Contains("response: -1002"))
			{
				lastPurchaseResult = PURCHASE_RESULT.ERROR;
			} else
			{
				lastPurchaseResult = PURCHASE_RESULT.CANCEL;
			}
		}

		private void UnsubscribeGooglePlayPurchase()
		{
			GoogleIABManager.purchaseSucceededEvent -= OnGooglePlayPurchaseSuccess;
			GoogleIABManager.purchaseFailedEvent -= OnGooglePlayPurchaseError;
		}

		protected override void OnInAppsDataReceived( Dictionary<string, NativeInApp> products )
		{
			// Every product in the received catalogue is consumed, the same call made after a
			// successful purchase.
			foreach( var productHolder in products )
			{
				GoogleIAB.consumeProduct( productHolder.Value.sku );
			}
		}
	}

	public class NativeInAppSystemOther : NativeInAppSystem
	{
		protected override void DoPurchase( string productId )
		{
			lastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
			OnPurchaseFinished( true, "" );
		}

		/// <summary>
		/// The fallback finishes inside DoPurchase with success, an empty receipt and signature,
		/// and isTestAccount set, so InAppSystem skips server verification unless test purchase
		/// analytics are enabled.
		/// </summary>
		private void OnPurchaseFinished( bool isSuccess, string message )
		{
			receipt = "";
			signature = "";
			isTestAccount = true;

			if(isSuccess)
			{
				lastPurchaseResult =  PURCHASE_RESULT.SUCCESS;
			}
			else
			{
				lastPurchaseResult =  PURCHASE_RESULT.ERROR;
			}
		}
	}
}
