/*
 * Registers the inventory service's swap, move and remove calls with Zenject. They are transient
 * bindings, so each injection point receives its own new instance.
 */
using Zenject;
using zaltanix;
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
using zaltanix.coreserver.calls.quests;
using zaltanix.coreserver.calls.inbox;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using Zaltanix.Core.Game.Server.Calls.IncrementalSales;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls.chests;
using Zaltanix.Server.Engine.Events;
using zaltanix.coreserver.calls.buildingservice;
using zaltanix.coreserver.calls.inventoryService;

public class DIInventoryServiceInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        // Only direct bindings are made here; this installer registers no factories for these
        // calls.
        Container.Bind<CallSwap>();
        Container.Bind<CallMove>();
        Container.Bind<CallRemove>();
    }
}
