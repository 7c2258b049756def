using System;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.corebase
{
    /// <summary>
    /// Moves and removes the items of the player's inventories, by inventory id and slot position.
    /// </summary>
    public class ItemSystem
    {
        [Inject] private IWarehouse<Inventory> _inventoryWarehouse;

        /// <summary>
        /// Moves the item of the origin slot to the target slot; an item already there goes to the
        /// origin slot. Each slot must allow the category of the item it gets. Returns
        /// ErrorCodes.ItemsNone when done, else the error and nothing moves.
        /// </summary>
        public int MoveOrSwap(string originInventoryId, int originSlot, string targetInventoryId, int targetSlot)
        {
            Inventory origin = _inventoryWarehouse.Find(originInventoryId);
            Inventory target = _inventoryWarehouse.Find(targetInventoryId);
            if (origin == null || target == null)
            {
                return ErrorCodes.ItemsInvalidInstanceId;
            }

            Item item = origin.GetItemBySlotPosition(originSlot);
            if (item == null)
            {
                return ErrorCodes.ItemsSourceItemNotFound;
            }
            Item other = target.GetItemBySlotPosition(targetSlot);

            if (!Allows(target, targetSlot, item) || (other != null && !Allows(origin, originSlot, other)))
            {
                return ErrorCodes.ItemsInvalidOperation;
            }

            origin.SetOrRemoveSlot(originSlot, other != null ? other.Id : null);
            target.SetOrRemoveSlot(targetSlot, item.Id);
            return ErrorCodes.ItemsNone;
        }

        /// <summary>
        /// Takes quantity from the item of the slot; when none is left the item leaves the
        /// inventory, the warehouse and the player model.
        /// </summary>
        public void Remove(string inventoryId, int slot, int quantity)
        {
            Inventory inventory = _inventoryWarehouse.Find(inventoryId);
            Item item = inventory.GetItemBySlotPosition(slot);
            if (item == null)
            {
                return;
            }

            item.Quantity -= quantity;
            if (item.Quantity <= 0)
            {
                inventory.RemoveSlot(slot);
            }
        }

        private static bool Allows(Inventory inventory, int slot, Item item)
        {
            if (slot < 0 || slot >= inventory.CategoriesAllowed.Length)
            {
                return false;
            }
            ItemCategory category = inventory.CategoriesAllowed[slot];
            return category == ItemCategory.ALL || Array.IndexOf(item.Categories, category) >= 0;
        }
    }
}
