/*
 * Rebuilds the runtime warehouses from the local player's dynamic model and the static game data,
 * in a fixed order: buildings, items, inventories, characters, players, arenas, incremental sales
 * and chests. Most entries are created through Zenject or a factory, initialized with the static
 * template found by their templateId, and registered under an id. Each group is resolved only
 * after all its entries are registered. The sales system is refreshed last, and then the task
 * completes synchronously.
 */
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.corebase;
using zaltanix.inapp;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.game {
    public class TaskInitWarehouses : zaltanix.taskmanager.Task {
        #region INJECTION
        /// <summary>
        /// Takes the binding registered under the "localplayer" id.
        /// </summary>
        [Inject(Id = "localplayer")] IGameDynamicModel _gameDynamicModel;
        [Inject] IGameStaticModel _gameStaticModel;
        [Inject] IWarehouse<Building> _buildingWarehouse;
        [Inject] IWarehouse<Character> _characterWarehouse;
        [Inject] IWarehouse<Inventory> _inventoryWarehouse;
        [Inject] IWarehouse<Item> _itemWarehouse;
        [Inject] IWarehouse<Player> _playerWarehouse;
        [Inject] ISalesSystem _salesSystem;
        [Inject] IWarehouse<Arena> _arenasWarehouse;
        [Inject] IWarehouse<IIncrementalSale> _incrementalSalesWarehouse;
        [Inject] IncrementalSaleFactory _incrementalSaleFactory;
        [Inject] ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel> _characterFactory;
        [Inject] IWarehouse<ChestModel> _chestWarehouse;
        [Inject] ChestFactory _chestFactory;
        [Inject] DiContainer _zenject;
        #endregion

        protected override void DoStart() {
            // Characters are not cleared here; InitCharacterWarehouse clears them itself.
            _buildingWarehouse.Clear();
            _inventoryWarehouse.Clear();
            _itemWarehouse.Clear();
            _playerWarehouse.Clear();
            _arenasWarehouse.Clear();

            foreach (string id in _gameDynamicModel.Buildings) {
                var dynamicModel = _gameDynamicModel.GetBuilding(id);
                var staticModel = _gameStaticModel.GetBuilding(dynamicModel.templateId);
                var building = _zenject.Resolve<Building>();
                building.Init(staticModel, dynamicModel);
                _buildingWarehouse.Register(id, building);
            }
            _buildingWarehouse.ResolvePending();

            foreach (string id in _gameDynamicModel.Items) {
                var dynamicModel = _gameDynamicModel.GetItem(id);
                var staticModel = _gameStaticModel.GetItem(dynamicModel.templateId);
                var item = _zenject.Resolve<Item>();
                item.Init(staticModel, dynamicModel);
                _itemWarehouse.Register(id, item);
            }
            _itemWarehouse.ResolvePending();

            // Inventories must come after the item loop, because each Init receives the item
            // warehouse, which is fully registered and resolved by this point.
            foreach (string id in _gameDynamicModel.Inventories) {
                var dynamicModel = _gameDynamicModel.GetInventory(id);
                var staticModel = _gameStaticModel.GetInventory(dynamicModel.templateId);
                var inventory = _zenject.Resolve<Inventory>();
                inventory.Init(staticModel, dynamicModel, _itemWarehouse, _gameDynamicModel);
                _inventoryWarehouse.Register(id, inventory);
            }
            _inventoryWarehouse.ResolvePending();

            // Characters are built through the injected factory rather than the container, by way
            // of the static helper below.
            InitCharacterWarehouse(_gameDynamicModel, _gameStaticModel, _characterWarehouse, _characterFactory);

            foreach (string id in _gameDynamicModel.Players) {
                // Players have no static template and are initialized from the dynamic model
                // alone.
                var dynamicModel = _gameDynamicModel.GetPlayer(id);
                var player = _zenject.Resolve<Player>();
                player.Init(dynamicModel);
                _playerWarehouse.Register(id, player);
            }
            _playerWarehouse.ResolvePending();

            // Arenas come only from the static model, each wrapped directly in a new Arena, and
            // they are linked with ResolveAllReferences instead of ResolvePending.
            foreach (string id in _gameStaticModel.Arenas) {
                Arena arena = new Arena(_gameStaticModel.GetArena(id));
                _arenasWarehouse.Register(id, arena);
            }
            _arenasWarehouse.ResolveAllReferences();

            foreach (string id in _gameDynamicModel.IncrementalSales) {
                var dynamicModel = _gameDynamicModel.GetIncrementalSale(id);

                // An id whose dynamic model is missing is skipped and not registered.
                if (dynamicModel != null) {
                    var incrementalSale = _incrementalSaleFactory.Create();
                    incrementalSale.AssociateWith(dynamicModel);
                    _incrementalSalesWarehouse.Register(id, incrementalSale);
                }
            }
            _incrementalSalesWarehouse.ResolvePending();

            // Chests are keyed by the dynamic model's own id, not the loop id, and a chest is
            // skipped when either model is missing. Player chests and free chests share one
            // warehouse, which is resolved once after both loops.
            foreach (string id in _gameDynamicModel.PlayerChests) {
                var dynamicModel = _gameDynamicModel.GetPlayerChest(id);
                if (dynamicModel != null) {
                    var staticModel = _gameStaticModel.GetChest(dynamicModel.templateId);

                    if (staticModel != null) {
                        var chestModel = _chestFactory.Create();
                        chestModel.Init(dynamicModel, staticModel);
                        _chestWarehouse.Register(dynamicModel.id, chestModel);
                    }
                }
            }

            foreach (string id in _gameDynamicModel.FreeChests) {
                var dynamicModel = _gameDynamicModel.GetFreeChest(id);
                if (dynamicModel != null) {
                    var staticModel = _gameStaticModel.GetChest(dynamicModel.templateId);

                    if (staticModel != null) {
                        var chestModel = _chestFactory.Create();
                        chestModel.Init(dynamicModel, staticModel);
                        _chestWarehouse.Register(dynamicModel.id, chestModel);
                    }
                }
            }
            _chestWarehouse.ResolvePending();

            // Called after every warehouse is filled, so the sales system works on the new
            // contents.
            _salesSystem.RefreshWarehouses();

            Complete();
        }

        /// <summary>
        /// Public and static, so the character warehouse can be rebuilt from any pair of game
        /// models without this task instance. It clears first, registers each listed character and
        /// then the main character, and resolves pending references last.
        /// </summary>
        public static void InitCharacterWarehouse(
                IGameDynamicModel gameDynamicModel,
                IGameStaticModel gameStaticModel,
                IWarehouse<Character> characterWarehouse,
                ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel> characterFactory) {
            characterWarehouse.Clear();

            foreach (string id in gameDynamicModel.Characters) {
                InitCharacter(gameDynamicModel.GetCharacter(id), gameStaticModel, characterWarehouse, characterFactory);
            }

            InitCharacter(gameDynamicModel.GetMainCharacter(), gameStaticModel, characterWarehouse, characterFactory);

            characterWarehouse.ResolvePending();
        }

        static void InitCharacter(
                CharacterDynamicModel dynamicModel,
                IGameStaticModel gameStaticModel,
                IWarehouse<Character> characterWarehouse,
                ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel> characterFactory) {
            // Looks up the static template by templateId, passes it with the dynamic model to the
            // factory, and registers the result under the dynamic model's id.
            CharacterStaticModel staticModel = gameStaticModel.GetCharacter(dynamicModel.templateId);
            Character character = characterFactory.Create(staticModel, dynamicModel);
            characterWarehouse.Register(dynamicModel.id, character);
        }
    }
}
