using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Zenject;

namespace zaltanix.inapp
{
	/// <summary>
	/// The store of the platform. Initialize runs when the container starts, since the settings and
	/// the products are only set up there.
	/// </summary>
	public interface INativeInAppSystem : IInitializable
	{
		InAppSettings settings { get; }
		Dictionary<string, NativeInApp> nativeInApps { get; }
		bool areNativeInAppsLoaded { get; }
		PURCHASE_RESULT lastPurchaseResult { get; }
		string receipt { get; }
		string signature { get; }
		ObscuredBool isTestAccount { get; }
		string[] Skus { get; }

		void Purchase( string sku, OnPurchase newPurchaseCallback );
	}

	public interface INativeSubscription
	{
	}
}
