/*
 * A server call that, after injection, adds the session parameter and sets its command; VIPSystem
 * sends it when a VIP gems reward is claimed.
 */
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.IdleMarket.VIP.Calls
{

	public class CallVIPGemsClaim : CallBase
	{
		public class Factory : CallCreator<CallVIPGemsClaim> {	}

		[Inject] public CoreServerSettings serverSettings;
		[Inject(Id = "localplayer")] public UserModel player;

		[Inject] 
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
            command = "/User/DroneClaim";
        }
	}
}
