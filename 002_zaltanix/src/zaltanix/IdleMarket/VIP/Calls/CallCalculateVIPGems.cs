/*
 * A server call that, once Zenject injects the settings, adds the session parameter and sets the
 * command; VIPSystem reads prizeGems after a successful response.
 */
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.IdleMarket.VIP.Calls
{
    public class CallCalculateVIPGems : CallBase
    {
        public class Factory : CallCreator<CallCalculateVIPGems> { }

        [Inject] public CoreServerSettings serverSettings;

        public int prizeGems;

		[Inject] 
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			command = "/User/DroneKill";
		}
    }
}
