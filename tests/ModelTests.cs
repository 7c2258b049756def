using System.Linq;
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
            Assert.True(staticModel.UseBundleInCache(staticModel, "gamedata", ""));
            return container;
        }

        /// <summary>
        /// The player's main character as the server's player data gives it: the fresh model only
        /// seeds an empty MAIN_PLAYER entry.
        /// </summary>
        internal static CharacterDynamicModel GiveTheMainCharacter(DiContainer container)
        {
            CharacterDynamicModel main = container.Resolve<IGameDynamicModel>("localplayer").GetMainCharacter();
            main.id = "MAIN_PLAYER";
            main.templateId = "HERO";
            main.inventories = new string[0];
            return main;
        }

        private static Item NewItem(DiContainer container, string id, int quantity)
        {
            var data = new ItemDynamicModel { id = id, templateId = "SWORD", quantity = quantity, stats_modified = new[] { "MAX_HP" }, stats_modified_values = new[] { "10" } };
            container.Resolve<Zaltanix.IdleMarket.Model.MarketGameDynamicModel>("localplayer").SetItem(id, data);
            var item = container.Resolve<Item>();
            item.Init(container.Resolve<IGameStaticModel>().GetItem("SWORD"), data);
            container.Resolve<IWarehouse<Item>>().Register(id, item);
            return item;
        }

        private static Inventory NewBag(DiContainer container, string id)
        {
            var inventory = container.Resolve<Inventory>();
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
            Assert.True(bag.AddItem(NewItem(container, "i2", 3)));
            Assert.Equal(5, sword.Quantity);
            Assert.Single(bag.GetItems());

            var items = container.Resolve<ItemSystem>();
            Assert.Equal(zaltanix.ErrorCodes.ItemsNone, items.MoveOrSwap("bag1", 0, "bag2", 1));
            Assert.Empty(bag.GetItems());
            Assert.Same(sword, chest.GetItemBySlotPosition(1));
            Assert.Equal(zaltanix.ErrorCodes.ItemsSourceItemNotFound, items.MoveOrSwap("bag1", 0, "bag2", 0));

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
            var data = new CharacterDynamicModel { id = "c1", templateId = "HERO", level = 5, inventories = new[] { "bag1", "missing" } };

            var factory = container.Resolve<ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>>();
            Character hero = factory.Create(container.Resolve<IGameStaticModel>().GetCharacter("HERO"), data);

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

            Assert.Equal(201, buildings.Create("MAIN_BUILDING", "MAIN_BUILDING"));
            user.AddResourceAmount("gold", 150 - user.GetResourceAmount("gold"));
            Assert.Equal(200, buildings.Create("MAIN_BUILDING", "MAIN_BUILDING"));
            Assert.Equal(50, user.GetResourceAmount("gold"));
            Assert.NotNull(container.Resolve<IWarehouse<zaltanix.buildings.Building>>().Find("MAIN_BUILDING"));
        }
    }
}
