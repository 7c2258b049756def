/*
 * Wires up the client's core server layer in Zenject: the settings asset, server time tracking,
 * the web call scheduler and JSON engine, request signing, user controllers, and a large set of
 * server call types with their factories. The settings asset and the geo-IP object come from
 * inspector fields. The web call engine and the local user view are taken from components on this
 * installer's own GameObject, so both must be attached there. Most calls are bound through
 * factories built at container start, and a few are also bound directly as transient types. The
 * UserModel and UserView bindings depend on the BindUserModel flag.
 */
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.engine;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.calls.inapp;
using zaltanix.security;
using zaltanix.coreserver.calls.gamedata;
using zaltanix.coreserver.calls.progress;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.calls.chat;
using zaltanix.core.game.chat;
using zaltanix.coreserver.calls.quests;
using zaltanix.coreserver.calls.inbox;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using Zaltanix.Core.Game.Server.Calls.IncrementalSales;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls.chests;
using Zaltanix.Server.Engine.Events;
using UnityEngine;
using Zenject;

public class DICoreServerInstaller : MonoInstaller
{
    /// <summary>
    /// Inspector-assigned settings asset; it is registered as the single shared instance, and
    /// ClearDecryptedData is then called on it during installation.
    /// </summary>
    public CoreServerSettings settings;

    [Tooltip("Disable if the game adds custom UserModel in other installer")]
    public bool BindUserModel = true;

    /// <summary>
    /// Inspector-assigned object that is served for every ICallGeoIp request.
    /// </summary>
    public CallGeoIp GeoIpEngine;

    public override void InstallBindings()
    {
        Container.Bind<CoreServerSettings>().FromInstance(settings).AsSingle();

        // Runs while bindings are being installed, before anything resolved from this container
        // receives the settings.
        settings.ClearDecryptedData();

        // ServerTimeController is bound under its own type and under every interface it
        // implements, and all of these share one instance.
        Container.BindAllInterfacesAndSelf<ServerTimeController>().To<ServerTimeController>().AsSingle();

        Container.Bind<IWebCallScheduler>().To<WebCallDefaultScheduler>().AsSingle();
        // The engine is the WebCallJsonEngine component on this installer's GameObject;
        // GetComponent yields null if none is attached.
        Container.Bind<IWebCallEngine>().To<WebCallJsonEngine>().FromInstance(GetComponent<WebCallJsonEngine>());
        // The events handler is created eagerly at startup and shared under all of its interfaces,
        // so it exists even if nothing injects it.
        Container.BindAllInterfacesAndSelf<WebCallJsonEngineEventsHandler>().To<WebCallJsonEngineEventsHandler>().AsSingle().NonLazy();

        // No scope is given, so each request for ISecuritySigner gets a new CallSecuritySigner.
        Container.Bind<ISecuritySigner>().To<CallSecuritySigner>();

        Container.Bind<CallEcho>().To<CallEcho>();
        // CallFactory is a single instance, built as soon as the container starts.
        Container.Bind<CallFactory>().AsSingle().NonLazy();
        // ICallUserController and UserController are bound to different concrete types, so each is
        // its own singleton and they do not share an instance.
        Container.Bind<ICallUserController>().To<CallUserController>().AsSingle();
        Container.Bind<UserController>().AsSingle();
        // These user calls are transient: each injection creates a fresh instance. Factories for
        // the same calls are bound below.
        Container.Bind<CallUserRegister>();
        Container.Bind<CallUserUpdateToken>();
        Container.Bind<CallUserLogin>();
        Container.Bind<CallTestTid>();
        Container.Bind<CallUpdateNick>();
        Container.Bind<CallUpdateLink>();
        Container.Bind<CallCheckLink>();
        Container.Bind<CallRefreshRanking>();

        // Each factory from here on is built at container start and creates a new call instance
        // every time it is asked.
        Container.BindFactory<CallGameDataRefresh, CallGameDataRefresh.Factory>().NonLazy();

        Container.BindFactory<CallEcho, CallEcho.Factory>().NonLazy();
        Container.BindFactory<CallUserRegister, CallUserRegister.Factory>().NonLazy();
        Container.BindFactory<CallUserUpdateToken, CallUserUpdateToken.Factory>().NonLazy();
        Container.BindFactory<CallUserLogin, CallUserLogin.Factory>().NonLazy();
        Container.BindFactory<CallTestTid, CallTestTid.Factory>().NonLazy();
        Container.BindFactory<CallUpdateNick, CallUpdateNick.Factory>().NonLazy();
        Container.BindFactory<CallUpdateLink, CallUpdateLink.Factory>().NonLazy();
        Container.BindFactory<CallCheckLink, CallCheckLink.Factory>().NonLazy();
        Container.BindFactory<CallRefreshRanking, CallRefreshRanking.Factory>().NonLazy();
        Container.BindFactory<CallUserFillWarehouse, CallUserFillWarehouse.Factory>().NonLazy();
        Container.BindFactory<CallUserConvertResource, CallUserConvertResource.Factory>().NonLazy();

        Container.BindFactory<CallInApp, CallInApp.Factory>().NonLazy();
        Container.BindFactory<CallInGame, CallInGame.Factory>().NonLazy();
        Container.BindFactory<CallProgressSet, CallProgressSet.Factory>().NonLazy();
        Container.BindFactory<CallSpinLaunch, CallSpinLaunch.Factory>().NonLazy();
        Container.BindFactory<CallAddMessage, CallAddMessage.Factory>().NonLazy();
        Container.BindFactory<CallGetHistory, CallGetHistory.Factory>().NonLazy();
        // ChatController sits among the chat call factories, but it is bound as one shared
        // instance rather than through a factory.
        Container.Bind<ChatController>().AsSingle();
        Container.BindFactory<CallQuestsClaim, CallQuestsClaim.Factory>().NonLazy();
        Container.BindFactory<CallQuestsRefresh, CallQuestsRefresh.Factory>().NonLazy();

        Container.BindFactory<CallInBoxRefresh, CallInBoxRefresh.Factory>().NonLazy();
        Container.BindFactory<CallInBoxClaim, CallInBoxClaim.Factory>().NonLazy();
        Container.BindFactory<CallInBoxDelete, CallInBoxDelete.Factory>().NonLazy();
        Container.BindFactory<CallChangeAvatar, CallChangeAvatar.Factory>().NonLazy();
        Container.BindFactory<CallPurchaseSale, CallPurchaseSale.Factory>().NonLazy();
        Container.BindFactory<CallRefreshSales, CallRefreshSales.Factory>().NonLazy();
        Container.BindFactory<CallPurchaseIncrementalSale, CallPurchaseIncrementalSale.Factory>().NonLazy();
        Container.BindFactory<CallRefreshIncrementalSales, CallRefreshIncrementalSales.Factory>().NonLazy();

        Container.BindFactory<CallStartOpen, CallStartOpen.Factory>().NonLazy();
        Container.BindFactory<CallOpenInstantly, CallOpenInstantly.Factory>().NonLazy();
        Container.BindFactory<CallFinishOpen, CallFinishOpen.Factory>().NonLazy();
        Container.BindFactory<CallFinishOpenFree, CallFinishOpenFree.Factory>().NonLazy();
        Container.BindFactory<CallFinishOpenInstantly, CallFinishOpenInstantly.Factory>().NonLazy();

        Container.Bind<ICallGeoIp>().FromInstance(GeoIpEngine);

        // Direct transient bindings for three calls that also have factories above, so these calls
        // can be injected as well as created.
        Container.Bind<CallInApp>();
        Container.Bind<CallInGame>();
        Container.Bind<CallSpinLaunch>();

        // When BindUserModel is false, none of the three bindings below are made, and that
        // includes the local user view.
        if (BindUserModel)
        {
            // The id-tagged binding gives one shared UserModel to every injection that asks for
            // the id localplayer.
            Container.Bind<UserModel>().WithId("localplayer").AsSingle();
            // Requests for UserModel with no id get a new transient instance each time, separate
            // from the localplayer one.
            Container.Bind<UserModel>();
            // The local player's view, on this installer's GameObject like the web call engine.
            Container.Bind<UserView>().WithId("localUserView").FromInstance(GetComponent<UserView>());
        }
    }
}
