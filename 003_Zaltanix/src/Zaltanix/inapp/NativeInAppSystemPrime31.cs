/*
 * Ties the Google Play billing plugin to the shared in-app base. Initialize registers the
 * inventory callbacks and starts the plugin with the settings' key. RequestInAppsData then queries
 * the skus that Initialize copied, so Initialize must run first. A successful query creates or
 * updates an entry per sku, marks the entries loaded and hands them to the subclass; a failed one
 * logs and schedules a retry.
 */
using System.Collections.Generic;
using Prime31;

namespace zaltanix.inapp
{
	/// <summary>
	/// Base of the stores reached through the Prime31 plugins: asks the store for the products of
	/// the settings and hands them to the platform once loaded.
	/// </summary>
	public abstract class NativeInAppSystemPrime31 : NativeInAppSystem
	{
		public override void Initialize()
		{
			base.Initialize();
			Skus = settings.skus;

			// Removing the handlers before adding them keeps a repeated Initialize from
			// registering each one twice.
			GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
			GoogleIABManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
			GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
			GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailed;

			GoogleIAB.init( settings.publicKey );
		}

		public override void RequestInAppsData()
		{
			base.RequestInAppsData();
			GoogleIAB.queryInventory( Skus );
		}

		protected abstract void OnInAppsDataReceived( Dictionary<string, NativeInApp> products );

		private void OnQueryInventorySucceeded( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
		{
			foreach( GoogleSkuInfo sku in skus )
			{
				NativeInApp nativeInApp;
				if( !nativeInApps.TryGetValue( sku.productId, out nativeInApp ) )
				{
					nativeInApp = new NativeInApp();
					nativeInApps[ sku.productId ] = nativeInApp;
				}
				// Prices come in micros, so 1990000 micros become 1.99f.
				nativeInApp.SetData( sku.productId, sku.title, sku.description, sku.price, "",
					sku.priceCurrencyCode, sku.priceAmountMicros / 1000000f );
			}

			areNativeInAppsLoaded = true;
			OnInAppsDataReceived( nativeInApps );
		}

		private void OnQueryInventoryFailed( string error )
		{
			DortanorLog.Log( "#InApp# RequestInAppsData failed: " + error );
			StartCoroutine( RetryRequestInAppsData( settings.initialRetryDelay ) );
		}
	}
}
