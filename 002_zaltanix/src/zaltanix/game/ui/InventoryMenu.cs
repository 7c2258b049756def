/*
 * Shows two inventories for the local player: the one with template id "PLAYERBASE" and the
 * equipment inventory. Each is found in the player's dynamic model by template id, then fetched
 * from the inventory warehouse by its id and bound to its widget. Initialize resolves the item
 * system, the warehouse and the dynamic model from the scene container on its first call only.
 * OnDisable disables both widgets.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EnhancedUI.EnhancedScroller;
using Zenject;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.corebase.user;
using zaltanix.ui;

namespace zaltanix.game.ui
{
    public class InventoryMenu : BasicMenu
    {
        public InventoryWidget equipmentWidget;
        public InventoryWidget inventoryWidget;

        private DiContainer _container;

        private ItemSystem _itemSystem;

        private IWarehouse<Inventory> _inventoryWarehouse;

        private IGameDynamicModel _gameDynamicModel;

        public override void Initialize()
        {
            if (_container == null)
            {
                _container = Object.FindObjectOfType<SceneContext>().Container;
                _itemSystem = _container.Resolve<ItemSystem>();
                _inventoryWarehouse = _container.Resolve<IWarehouse<Inventory>>();
                // Resolves the dynamic model bound under the id "localplayer" rather than the
                // default binding.
                _gameDynamicModel = _container.Resolve<IGameDynamicModel>((object)"localplayer");
            }

            // The lookup by template id is done again on every Initialize, so the widgets show the
            // current inventory objects.
            InventoryDynamicModel inventoryDynamicModel = _gameDynamicModel.GetInventoryByTemplateId("PLAYERBASE");
            Inventory inventory = _inventoryWarehouse.Find(inventoryDynamicModel.id);
            inventoryWidget.SetInventory(inventory);
            inventoryWidget.Enable();

            inventoryDynamicModel = _gameDynamicModel.GetInventoryByTemplateId("EQUIPMENT");
            inventory = _inventoryWarehouse.Find(inventoryDynamicModel.id);
            equipmentWidget.SetInventory(inventory);
            equipmentWidget.Enable();
        }

        void OnDisable()
        {
            equipmentWidget.Disable();
            inventoryWidget.Disable();
        }
    }
}
