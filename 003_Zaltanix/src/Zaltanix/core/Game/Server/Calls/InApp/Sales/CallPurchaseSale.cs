/*
 * Session-bound server call for /Sales/Purchase, with its command set during injection; prizes is
 * a public field the answer can fill, and the local player's dynamic model is injected beside it.
 */
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;
using Zenject;

namespace Zaltanix.Core.Game.Server.Calls.InApp.Sales
{
    public class CallPurchaseSale : CallSessionBinded
    {
        public GachaPrizesModel[] prizes;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [Inject]
        public void OnInject()
        {
            command = "/Sales/Purchase";
        }

        public class Factory : CallCreator<CallPurchaseSale>
        {
        }
    }
}
