/*
 * Gives names to the server's numeric result codes as int constants grouped by feature: 1 to 12
 * are general results, 100 sessions, the 200s buildings, 300s items, 1100s quests, 1500s friends,
 * 1700s clans, 1800s chests and 1900s social-network links. Being const, each value is compiled
 * into the code that uses it, so changing a number needs that code rebuilt.
 */
namespace zaltanix
{
	/// <summary>
	/// The result and error codes that the server answers with; ErrorCodesInverse maps them back to their names.
	/// </summary>
	public class ErrorCodes
	{
		/// <summary>
		/// Success is 1, so a default int of 0 matches no constant here.
		/// </summary>
		public const int ResultOK = 1;
		public const int ResultCallError = 2;
		public const int UnexpectedException = 3;
		public const int ConnectionError = 4;
		public const int ClientVersionRequireUpdate = 12;
		public const int ResultSessionNotFound = 100;
		/// <summary>
		/// In the buildings and items groups the bare hundred is the None code. The numbers after
		/// it skip values, such as 208 to 210.
		/// </summary>
		public const int BuildingsNone = 200;
		public const int BuildingsNoResources = 201;
		public const int BuildingsInvalidOperation = 202;
		public const int BuildingsInvalidDefinition = 203;
		public const int BuildingsMainBuildingMissing = 204;
		public const int BuildingsInvalidMainBuildingLevel = 205;
		public const int BuildingsMaxQuantityReached = 206;
		public const int BuildingsMaxLevelReached = 207;
		public const int BuildingsInvalidTemplateId = 211;
		public const int BuildingsNoProduction = 212;
		public const int BuildingsInvalidInstanceId = 213;
		public const int BuildingsInvalidId = 214;
		public const int BuildingUsedId = 215;
		public const int BuildingStateInvalid = 216;
		public const int BuildingsWorkerNotAvailable = 217;
		public const int BuildingsMaxWorkersUsed = 218;
		public const int ItemsNone = 300;
		public const int ItemsInvalidOperation = 302;
		public const int ItemsNoQuantity = 304;
		public const int ItemsInvalidInstanceId = 313;
		public const int ItemsSourceItemNotFound = 352;
		public const int QuestsAlreadyClaimed = 1103;
		public const int FriendsInvalidUser = 1500;
		public const int FriendsUserAlreadyPending = 1503;
		public const int FriendsUserNotPending = 1504;
		public const int FriendsNotFriends = 1506;
		public const int ClanUserAlreadyBelongsToAClan = 1705;
		public const int ClanNotInClan = 1707;
		public const int ClanDoesNotExists = 1709;
		public const int ChestsNotEnoughResources = 1801;
		public const int ChestsInvalidInstanceId = 1813;
		public const int ChestsInvalidState = 1816;
		public const int ChestsInvalidTime = 1850;
		public const int SocialNetworkLinkDoesNotExist = 1902;
	}
}
