/*
 * Editor-created asset holding AppsFlyer identifiers and key as plain strings, with no validation.
 */
using UnityEngine;

namespace Zaltanix.Analytics.Settings
{
	[CreateAssetMenu(fileName = "AppsFlyerSettings", menuName = "Zaltanix/AppsFlyer Settings")]
	public class AppsFlyerSettings : ScriptableObject
	{
		public string AndroidId;
		public string AppKey;
		public string AppleId;
	}
}
