using UnityEngine;

namespace zaltanix.inapp
{
	[CreateAssetMenu(fileName = "InAppSettings", menuName = "Zaltanix/InApp Settings")]
	public class InAppSettings : ScriptableObject
	{
		/// <summary>
		/// Seconds before the store's product list is asked for again after it failed.
		/// </summary>
		public float initialRetryDelay;
		public int maxPurchaseTries;
		public bool enableLibraryLogs;

		/// <summary>
		/// The products that the store is asked about.
		/// </summary>
		public string[] skus;

		/// <summary>
		/// The app's licence key that the store plugin starts with.
		/// </summary>
		public string publicKey;
	}
}
