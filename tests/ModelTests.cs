/*
 * Tests the item, inventory, character, building, chest and gacha models through the shared
 * project container. Start boots the host, loads the gamedata bundle into the static model and
 * returns the container. NewBag and NewItem build an Inventory or an Item from its static template
 * and register it in its warehouse; NewItem also records the item's data in the player model, so
 * ItemSystem and the warehouses find it by id. The later tests boot the full game and wait three
 * seconds before adding data or calling the chest and gacha systems. Those systems answer through
 * callbacks after a server call, which is why each call is followed by a short wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zaltanix.chests;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.controllers;
using zaltanix.gacha;
using zaltanix.core.model.character;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.RPG.Stats;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class ModelTests
    {
        private static DiContainer Start()
        {
            Boot.Start();
            DiContainer container = ProjectContext.Instance.Container;
            var staticModel = container.Resolve<Zaltanix.IdleMarket.Model.MarketGameStaticModel>();
            // The gamedata bundle must be usable from the cache. Otherwise the assert stops the
            // test before any template lookup.
            Assert.True(staticModel.UseBundleInCache(staticModel, "gamedata", ""));
            return container;
        }

        /// <summary>
        /// The player's main character as the server's player data gives it: the fresh model only
        /// seeds an empty MAIN_PLAYER entry.
        /// </summary>
        internal static CharacterDynamicModel GiveTheMainCharacter(DiContainer container)
        {
            // Fills the seeded entry, resolved under the localplayer id, with an id, the HERO
            // template and an empty inventory list. The same object is returned, so a caller can
            // replace its inventories.
            CharacterDynamicModel main = container.Resolve<IGameDynamicModel>("localplayer").GetMainCharacter();
            main.id = "MAIN_PLAYER";
            main.templateId = "HERO";
            main.inventories = new string[0];
            return main;
        }

        private static Item NewItem(DiContainer container, string id, int quantity)
        {
            // Every item uses the SWORD template and modifies MAX_HP by the string value "10".
            var data = new ItemDynamicModel { id = id, templateId = "SWORD", quantity = quantity, stats_modified = new[] { "MAX_HP" }, stats_modified_values = new[] { "10" } };
            container.Resolve<Zaltanix.IdleMarket.Model.MarketGameDynamicModel>("localplayer").SetItem(id, data);
            var item = container.Resolve<Item>();
            item.Init(container.Resolve<IGameStaticModel>().GetItem("SWORD"), data);
            // The data goes into the player model and the built Item goes into the warehouse under
            // the same id. The remove test later expects the item to be gone from both.
            container.Resolve<IWarehouse<Item>>().Register(id, item);
            return item;
        }

        private static Inventory NewBag(DiContainer container, string id)
        {
            var inventory = container.Resolve<Inventory>();
            // Init receives the item warehouse and the player model alongside the BAG template and
            // the new data.
            inventory.Init(container.Resolve<IGameStaticModel>().GetInventory("BAG"), new InventoryDynamicModel { id = id, templateId = "BAG" },
                container.Resolve<IWarehouse<Item>>(), container.Resolve<IGameDynamicModel>("localplayer"));
            container.Resolve<IWarehouse<Inventory>>().Register(id, inventory);
            return inventory;
        }

        [Fact]
        public void ItemsStackMoveBetweenInventoriesAndLeaveWhenSpent()
        {
            DiContainer container = Start();
            Inventory bag = NewBag(container, "bag1"), chest = NewBag(container, "bag2");
            Item sword = NewItem(container, "i1", 2);

            Assert.True(bag.AddItem(sword));
            // A second sword stack added to the bag merges into the first: 2 + 3 = 5, and the bag
            // still holds a single item.
            Assert.True(bag.AddItem(NewItem(container, "i2", 3)));
            Assert.Equal(5, sword.Quantity);
            Assert.Single(bag.GetItems());

            var items = container.Resolve<ItemSystem>();
            // ItemsNone is the result of the successful move from slot 0 of bag1 to slot 1 of
            // bag2. Repeating the move from the now empty slot gives ItemsSourceItemNotFound.
            Assert.Equal(zaltanix.ErrorCodes.ItemsNone, items.MoveOrSwap("bag1", 0, "bag2", 1));
            Assert.Empty(bag.GetItems());
            Assert.Same(sword, chest.GetItemBySlotPosition(1));
            Assert.Equal(zaltanix.ErrorCodes.ItemsSourceItemNotFound, items.MoveOrSwap("bag1", 0, "bag2", 0));

            // Removing the whole stack of 5 drops the item from both the warehouse and the player
            // model.
            Assert.Equal(zaltanix.ErrorCodes.ItemsNone, items.Remove("bag2", 1, 5));
            Assert.Null(container.Resolve<IWarehouse<Item>>().Find("i1"));
            Assert.Null(container.Resolve<IGameDynamicModel>("localplayer").GetItem("i1"));
        }

        [Fact]
        public void ACharacterTakesItsHpFromTheCurveAndItsBagsItems()
        {
            DiContainer container = Start();
            Inventory bag = NewBag(container, "bag1");
            bag.AddItem(NewItem(container, "i1", 1));
            // No bag is registered under the second inventory id, yet the character is still
            // created and equips only bag1's one item.
            var data = new CharacterDynamicModel { id = "c1", templateId = "HERO", level = 5, inventories = new[] { "bag1", "missing" } };

            var factory = container.Resolve<ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>>();
            Character hero = factory.Create(container.Resolve<IGameStaticModel>().GetCharacter("HERO"), data);

            // MAX_HP is expected to be 10 above HP, the same amount as the sword's MAX_HP modifier
            // set by NewItem.
            Assert.Equal(160f, hero.GetStatValue(StatType.MAX_HP));
            Assert.Equal(150f, hero.GetStatValue(StatType.HP));
            Assert.Single(hero.equipedItems);
        }

        [Fact]
        public void TheMainBuildingIsPlacedOnlyWhenItsCostCanBePaid()
        {
            DiContainer container = Start();
            var buildings = container.Resolve<zaltanix.buildings.BuildingSystem>();
            var user = container.Resolve<zaltanix.corebase.user.UserController>();
            buildings.Init();

            // Create returns 201 before the gold is set and 200 once it is.
            Assert.Equal(201, buildings.Create("MAIN_BUILDING", "MAIN_BUILDING"));
            // Adding the difference sets the balance to exactly 150, whatever it was before. The
            // build then costs 100 and leaves 50.
            user.AddResourceAmount("gold", 150 - user.GetResourceAmount("gold"));
            Assert.Equal(200, buildings.Create("MAIN_BUILDING", "MAIN_BUILDING"));
            Assert.Equal(50, user.GetResourceAmount("gold"));
            Assert.NotNull(container.Resolve<IWarehouse<zaltanix.buildings.Building>>().Find("MAIN_BUILDING"));
        }

        [Fact]
        public void EnteringTheGameFillsTheWarehousesFromThePlayerModel()
        {
            Host.Game game = Boot.Start();
            DiContainer container = ProjectContext.Instance.Container;
            var player = container.Resolve<Zaltanix.IdleMarket.Model.MarketGameDynamicModel>("localplayer");
            // The player's model as the login gives it, with a bag, its sword and a building.
            container.Resolve<Zaltanix.Kernel.IMessageBusGlobalSubscriber>().SubscribeToGlobalBus<zaltanix.kernel.LoginOkEvent>(e =>
            {
                // These writes run in the LoginOkEvent handler, so the player model holds the bag,
                // the sword and the building when the game enters.
                GiveTheMainCharacter(container).inventories = new[] { "bag1" };
                player.SetItem("i1", new ItemDynamicModel { id = "i1", templateId = "SWORD", quantity = 1, stats_modified = new string[0], stats_modified_values = new string[0] });
                player.SetInventory("bag1", new InventoryDynamicModel { id = "bag1", templateId = "BAG", slots = new List<Slot> { new Slot { position = 0, itemId = "i1" } } });
                player.SetBuilding("MAIN_BUILDING", new zaltanix.buildings.BuildingDynamicModel { id = "MAIN_BUILDING", templateId = "MAIN_BUILDING" });
            });

            // Three seconds of frames let the login and the filling of the warehouses finish.
            game.Wait(3f);

            Assert.NotNull(container.Resolve<IWarehouse<zaltanix.buildings.Building>>().Find("MAIN_BUILDING"));
            // The sword in the warehouse and the sword in bag1's slot 0 are the same instance.
            Assert.Same(container.Resolve<IWarehouse<Item>>().Find("i1"), container.Resolve<IWarehouse<Inventory>>().Find("bag1").GetItemBySlotPosition(0));
            Assert.Single(container.Resolve<IWarehouse<Character>>().Find("MAIN_PLAYER").equipedItems);
        }

        [Fact]
        public void ChestsOpenByTheirTimeOrByPremiumAndTheServerGivesTheirPrizes()
        {
            Host.Game game = Boot.Start();
            game.Wait(3f);
            DiContainer container = ProjectContext.Instance.Container;
            // The controller's resources, which the chests price against, as the buildings load them.
            var buildings = container.Resolve<zaltanix.buildings.BuildingSystem>();
            buildings.Init();
            var user = container.Resolve<zaltanix.corebase.user.UserController>();
            var player = container.Resolve<Zaltanix.IdleMarket.Model.MarketGameDynamicModel>("localplayer");
            DateTime now = container.Resolve<ServerTimeController>().GetServerTime();
            var held = new ChestDynamicModel { id = "WOODEN_1", templateId = "WOODEN" };
            // WOODEN_1 is placed both among the player's chests and, as a ChestModel built from
            // the WOODEN template, in the chest warehouse.
            player.SetPlayerChest("WOODEN_1", held);
            ChestModel model = container.Resolve<ChestFactory>().Create();
            model.Init(held, container.Resolve<IGameStaticModel>().GetChest("WOODEN"));
            container.Resolve<IWarehouse<ChestModel>>().Register("WOODEN_1", model);
            // WOODEN_2 is a free chest whose opening ended at the current time; WOODEN_3 is a free
            // chest that was never started.
            player.SetFreeChest("WOODEN_2", new ChestDynamicModel { id = "WOODEN_2", templateId = "WOODEN", isOpening = true, startOpenTime = now.AddSeconds(-60), finishOpenTime = now });
            player.SetFreeChest("WOODEN_3", new ChestDynamicModel { id = "WOODEN_3", templateId = "WOODEN" });

            var chests = container.Resolve<ChestSystem>();
            string results = "";
            ChestSystem.OnChestError error = code => results += code + " ";
            ChestSystem.OnChestSuccess prizes = given => results += string.Concat(given.Select(p => p.json + p.value)) + " ";
            // Each call is followed by 0.3 s of frames, so its callback has appended to results
            // before the next call. The string therefore keeps call order.
            Action<Action> step = call => { call(); game.Wait(0.3f); };
            // Finishing a chest that was never started gives an error code.
            step(() => chests.FinishOpen("WOODEN_1", "WOODEN_1", prizes, error));
            step(() => chests.StartOpen("missing", null, error));
            step(() => chests.StartOpen("WOODEN_1", () => results += "started ", error));
            // The server's timer for it: a minute from now.
            held.isOpening = true;
            held.startOpenTime = now;
            held.finishOpenTime = now.AddSeconds(60);
            step(() => chests.StartOpen("WOODEN_1", null, error));
            step(() => chests.FinishOpen("WOODEN_1", "WOODEN_1", prizes, error));
            // A minute left costs 6 gems.
            user.AddResourceAmount("gems", 5 - user.GetResourceAmount("gems"));
            // The buildings update after each gem change, before the instant finish reads the
            // resources.
            buildings.Update();
            step(() => chests.FinishOpenInstantly("WOODEN_1", "WOODEN_1", prizes, error));
            user.AddResourceAmount("gems", 1);
            buildings.Update();
            // With 5 gems the instant finish fails; the sixth gem lets it pay out.
            step(() => chests.FinishOpenInstantly("WOODEN_1", "WOODEN_1", prizes, error));
            step(() => chests.FinishOpenFree("WOODEN_2", prizes, error));
            step(() => chests.OpenInstantly("WOODEN_3", "WOODEN_3", prizes, error));

            // In call order: five error codes from the early finish, the missing chest, the
            // repeated start, the finish before the timer and the short-gem finish, with the start
            // callback between them; then gold 50 from each of the three successful opens.
            Assert.Equal("1816 1813 started 1816 1850 1801 gold50 gold50 gold50 ", results);
            Assert.Null(player.GetPlayerChest("WOODEN_1"));
            Assert.Null(container.Resolve<IWarehouse<ChestModel>>().Find("WOODEN_1"));
            // The opened chest is gone from both the player model and the warehouse, and both free
            // chests are used up.
            Assert.Equal(0, player.GetFreeChestsCount());
        }

        [Fact]
        public void AGachaSpinIsDrawnByTheServerFromItsRaritiesAndAnUnknownSpinAsksNothing()
        {
            Host.Game game = Boot.Start();
            game.Wait(3f);
            // The gacha system is resolved from the market game scene's own container, chosen by
            // scene name.
            DiContainer market = UnityEngine.Object.FindObjectsOfType<SceneContext>().Single(context => context.gameObject.scene.name == Host.Scenes.MarketGame).Container;
            var gacha = market.Resolve<GachaSpinSystem>();
            GachaPrizesModel[] prizes = null;
            int calls = 0;

            gacha.LaunchSpin("BASIC", given => { prizes = given; calls++; }, code => calls++);
            gacha.LaunchSpin("UNKNOWN", given => calls++, code => calls++);
            game.Wait(0.3f);

            // Only the BASIC spin answers, so calls is 1 and the UNKNOWN spin invoked neither
            // callback.
            Assert.Equal(1, calls);
            Assert.Equal("QUALITY_SEAL", prizes.Single().json);
            Assert.Equal(1, prizes[0].value);

            // A spin the server does not answer comes back as an error.
            market.Resolve<Zaltanix.Core.Game.Server.Engine.WebCallJsonEngineSettings>().url = "http://127.0.0.1:" + Boot.FreePort();
            int error = 0;
            gacha.LaunchSpin("BASIC", given => calls++, code => error = code);
            game.Wait(0.5f);
            Assert.Equal(1, calls);
            // The unanswered spin calls only the error callback, with ConnectionError, and calls
            // stays at 1.
            Assert.Equal(zaltanix.ErrorCodes.ConnectionError, error);
        }
    }
}
