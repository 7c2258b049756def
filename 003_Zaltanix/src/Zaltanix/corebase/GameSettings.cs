/*
 * Unity ScriptableObject asset, created from the Create menu entry, holding app-wide settings such
 * as store URLs, cache expiry and switches for logs and the tutorial.
 */
using UnityEngine;

namespace zaltanix.corebase
{
	[CreateAssetMenu(fileName = "GameSettings", menuName = "Zaltanix/Game Settings")]
	public class GameSettings : ScriptableObject
	{
		public string APP_NAME = "Game template";
		
		public float APP_VERSION = 0.1f;
		
		public string URL_APPSTORE = "";
		
		public string URL_GOOGLE_PLAY = "";
		
		public string GOOGLE_SENDER_ID = "";
		
		public int CLANS_CACHE_EXPIRATION_TIME = 60;
		
		public Color32 NOTIFICATION_ICON_BACKGROUND_COLOR = Color.black;
		
		public bool DISABLE_LOGS;
		
		public bool TUTORIAL_DISABLED;
		
		public bool DISABLE_REBUILD_WAREHOUSES_IN_QUESTS;
	}
}
