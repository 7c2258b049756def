/*
 * Registers the clan feature with the Zenject container. ClanFactory and ClanMemberFactory are
 * bound to produce Clan and ClanMember. The JSON member converter, ClanWarehouse and ClanSystem
 * are each a single shared instance, reachable through every interface they implement and through
 * their own type, and each request class gets a factory.
 */
#region Namespaces

using Zaltanix.Frameworks.Clans.Calls;
using Zaltanix.Frameworks.Clans.Json;
using Zaltanix.Frameworks.Clans.Model;
using Zaltanix.Frameworks.Clans.Systems;
using Zaltanix.Frameworks.Clans.Systems.Responses;
using Zaltanix.Frameworks.Clans.Warehouses;
using Zenject;

#endregion

namespace Zaltanix.Frameworks.Clans.Installers {
    public class DiClanSystemInstaller : MonoInstaller {
        public override void InstallBindings() {

            Container.BindFactory<IClan, ClanFactory>()
                .To<Clan>();

            Container.BindFactory<IClanMember, ClanMemberFactory>()
                .To<ClanMember>();

            // Because the container makes this converter, its private _clanMemberFactory gets
            // injected; AsSingle hands every resolver the same converter.
            Container.BindAllInterfacesAndSelf<ClanMemberJsonCreationConverter>()
                .To<ClanMemberJsonCreationConverter>()
                .AsSingle();

            Container.BindAllInterfacesAndSelf<ClanWarehouse>()
                .To<ClanWarehouse>()
                .AsSingle();

            Container.BindAllInterfacesAndSelf<ClanSystem>()
                .To<ClanSystem>()
                .AsSingle();

            // Each Create on these factories builds a new call and runs its injected OnInject,
            // which sets the command string.
            Container.BindFactory<CallCreateClan, CallCreateClan.Factory>();
            Container.BindFactory<CallJoinClan, CallJoinClan.Factory>();
            Container.BindFactory<CallFindClan, CallFindClan.Factory>();
            Container.BindFactory<CallFindClanSuggestions, CallFindClanSuggestions.Factory>();
            Container.BindFactory<CallGetClanInfo, CallGetClanInfo.Factory>();
            Container.BindFactory<CallKickPlayerFromClan, CallKickPlayerFromClan.Factory>();
            Container.BindFactory<CallLeaveClan, CallLeaveClan.Factory>();
            Container.BindFactory<CallUpdateClanDetails, CallUpdateClanDetails.Factory>();
        }
    }
}
