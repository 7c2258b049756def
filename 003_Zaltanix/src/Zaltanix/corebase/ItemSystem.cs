using System;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.corebase
{
    /// <summary>
    /// Moves items between inventory slots and takes them out; each operation returns an
    /// ErrorCodes.Items* code, ItemsNone when it was done.
    /// </summary>
    public class ItemSystem
    {
        [Inject]
        private IWarehouse<Inventory> _inventoryWarehouse = null;

        /// <summary>
        /// Moves the item of the origin slot to the target slot; an item already there goes back to
        /// the origin slot. Each slot must accept the item that lands in it.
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

            Item targetItem = target.GetItemBySlotPosition(targetSlot);
            if (!Accepts(target, targetSlot, item) || (targetItem != null && !Accepts(origin, originSlot, targetItem)))
            {
                return ErrorCodes.ItemsInvalidOperation;
            }

            origin.SetOrRemoveSlot(originSlot, targetItem != null ? targetItem.Id : null);
            target.SetOrRemoveSlot(targetSlot, item.Id);

            return ErrorCodes.ItemsNone;
        }

        /// <summary>
        /// Takes the quantity out of the item in the slot; an item left with none is removed from
        /// the inventory and the player's items.
        /// </summary>
        public int Remove(string inventoryId, int slotId, int quantity)
        {
            Inventory inventory = _inventoryWarehouse.Find(inventoryId);
            if (inventory == null)
            {
                return ErrorCodes.ItemsInvalidInstanceId;
            }

            Item item = inventory.GetItemBySlotPosition(slotId);
            if (item == null)
            {
                return ErrorCodes.ItemsSourceItemNotFound;
            }

            if (quantity > item.Quantity)
            {
                return ErrorCodes.ItemsNoQuantity;
            }

            item.Quantity -= quantity;
            if (item.Quantity <= 0)
            {
                inventory.RemoveSlot(slotId);
            }

            return ErrorCodes.ItemsNone;
        }

        private static bool Accepts(Inventory inventory, int slot, Item item)
        {
            if (slot < 0 || slot >= inventory.Size)
            {
                return false;
            }

            ItemCategory category = inventory.CategoriesAllowed[slot];
            return category == ItemCategory.ALL || Array.IndexOf(item.Categories, category) >= 0;
        }
    }
}
