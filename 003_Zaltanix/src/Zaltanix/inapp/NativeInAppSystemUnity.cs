namespace zaltanix.inapp
{
	/// <summary>
	/// The store of the player's platform: the Android player buys through Google Play.
	/// </summary>
	public class NativeInAppSystemUnity : NativeInAppSystemGooglePlay
	{
	}
}
