/*
 * Combines an InventoryStaticModel template with an InventoryDynamicModel slot map and resolves
 * each slot's item id to an Item through an items warehouse. Init must run first: it stores those
 * references and builds CategoriesAllowed, the per-slot category rule that IsValidSlot checks.
 * Adding an item picks a slot whose category fits and that is empty or holds the same template. If
 * an item of that template is already present, that item's quantity is increased; otherwise the
 * item's id is written to the chosen slot. Removal either drops only the slot entry or also
 * unregisters the item from the warehouse and the dynamic model.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Lang;
using Zaltanix.RPG.Stats;
using System;
using System.Collections.Generic;
using Zenject;
using Zaltanix.Core.Game.Base.Warehouses;

namespace zaltanix.corebase
{
    public class Inventory : IModel
    {
        protected IWarehouse<Item> itemsWarehouse;
        protected IGameDynamicModel gameDynamicModel;

        public InventoryStaticModel Template { get; protected set; }
        public InventoryDynamicModel Data { get; protected set; }

        public string Id
        {
            get { return Data.id; }
            set { Data.id = value; }
        }

        public string TemplateId { get { return Template.id; } }

        /// <summary>
        /// Returns whether this slot has any affect on player's power.
        /// </summary>
        public bool IsOwnerAffected { get { return Template.affect_owner; } }

        /// <summary>
        /// Size and UpgradeCost index the template arrays with the 0-based Data.level, so a level
        /// at or beyond an array's length throws IndexOutOfRangeException.
        /// </summary>
        public int Size { get { return Template.size[Data.level]; } }
        public int UpgradeCost { get { return Template.upgrade_cost[Data.level]; } }
        public int Level { get { return Data.level; } }

        public ItemCategory[] CategoriesAllowed { get; protected set; }

        /// <summary>
        /// Parameterless constructor for Zenject; Template and Data stay null until Init is called.
        /// </summary>
        [Inject]
        public Inventory()
        {
        }

        public Inventory(InventoryStaticModel template, InventoryDynamicModel data, IWarehouse<Item> itemsWarehouse, IGameDynamicModel gameDynamicModel)
        {
            Init(template, data, itemsWarehouse, gameDynamicModel);
        }

        /// <summary>
        /// Virtual so subclasses can extend setup; the stored warehouse and dynamic model are used
        /// later for item lookup and for removal.
        /// </summary>
        public virtual void Init(InventoryStaticModel template, InventoryDynamicModel data, IWarehouse<Item> itemsWarehouse, IGameDynamicModel gameDynamicModel)
        {
            this.itemsWarehouse = itemsWarehouse;
            this.gameDynamicModel = gameDynamicModel;

            Template = template;
            Data = data;

            // Capacity across all levels is taken from the last size entry, so the largest size is
            // expected last; for example, size [4, 6, 8] gives 8 category entries.
            int sizeMax = template.size[template.size.Length - 1];

            CategoriesAllowed = new ItemCategory[sizeMax];

            var slotCategories = EnumBaseType.Parse<ItemCategory>(template.slot_groups);

            // Slots beyond the listed groups reuse the last group: groups g0 and g1 with 8 slots
            // give g0, g1, then g1 for slots 2 to 7. At least one group is needed, otherwise the
            // index Length - 1 is -1 and throws.
            for (int i = 0; i < CategoriesAllowed.Length; i++)
            {
                if (i < slotCategories.Length)
                {
                    CategoriesAllowed[i] = slotCategories[i];
                }
                else
                {
                    CategoriesAllowed[i] = slotCategories[slotCategories.Length - 1];
                }
            }
        }

        /// <summary>
        /// A missing slot comes back as the Slot.NullSlot sentinel rather than null, so the check
        /// compares against that instance; an empty position gives a null item.
        /// </summary>
        public Item GetItemBySlotPosition(int sourceSlotId)
        {
            Item item = null;
            Slot slot = Data.GetSlotByPosition(sourceSlotId);
            if (slot != Slot.NullSlot)
            {
                item = itemsWarehouse.Find(slot.itemId);
            }

            return item;
        }

        public void SetOrRemoveSlot(int sourceSlotId, string targetItemId)
        {
            Data.SetOrRemoveSlot(sourceSlotId, targetItemId);
        }

        /// <summary>
        /// True when a fitting slot exists; nothing is stored.
        /// </summary>
        public bool CanStoreItem(Item item)
        {
            int index = FindFreeValidSlotForItem(item);

            if (index > -1) return true;

            return false;
        }

        private int FindFreeValidSlotForItem(Item item)
        {
            // Scans only the first Size slots for the current level, so slots that exist only at
            // higher levels are ignored; returns the lowest fitting index or -1.
            for (int i = 0; i < Size; i++)
            {
                if (IsValidSlot(i, item))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// A slot fits when its category is ALL or appears in the item's categories, and it is
        /// either empty or already holds an item of the same template, which lets same-template
        /// items stack there. slotIndex must be below CategoriesAllowed.Length, or the array access
        /// throws.
        /// </summary>
        public bool IsValidSlot(int slotIndex, Item item)
        {
            ItemCategory slotCategory = CategoriesAllowed[slotIndex];

            if (slotCategory == ItemCategory.ALL || Array.IndexOf(item.Categories, slotCategory) >= 0)
            {
                Item itemSlot = GetItemBySlotPosition(slotIndex);
                if (itemSlot == null)
                {
                    return true;
                }
                else if (item.Template.id == itemSlot.Template.id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first same-template item with Quantity above zero. If every match has zero
        /// or less, the last such match seen is returned; if there is no match, the result is null.
        /// </summary>
        public Item GetitemByTemplate(string templateName)
        {
            Item validItem = null;

            Item itemInVault = null;
            foreach (Slot slot in Data._slots.Values)
            {
                Item item = itemsWarehouse.Find(slot.itemId);
                if (item != null)
                {
                    if (item.Template.id == templateName)
                    {
                        if (item.Quantity > 0)
                        {
                            validItem = item;
                            break;
                        }
                        else
                        {
                            itemInVault = item;
                        }
                    }
                }
            }
            if (validItem == null)
            {
                return itemInVault;
            }

            return validItem;
        }

        /// <summary>
        /// Slots whose item the warehouse does not resolve are skipped, so the list can be shorter
        /// than the slot count.
        /// </summary>
        public List<Item> GetItems()
        {
            List<Item> items = new List<Item>();

            foreach (Slot slot in Data._slots.Values)
            {
                Item item = itemsWarehouse.Find(slot.itemId);
                if (item != null)
                {
                    items.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// Adds an item to the first valid slot. Returns false when no valid
        /// and free slots are found.
        /// </summary>
        public bool AddItem(Item item)
        {
            int index = FindFreeValidSlotForItem(item);
            if (index > -1)
            {
                return DoAddItemAtSlot(index, item);
            }

            return false;
        }

        /// <summary>
        /// Adds an item to the specified valid and free slot. Returns false
        /// if the slot is not valid or free.
        /// </summary>
        public bool AddItemAtSlot(int slotPosition, Item item)
        {
            if (IsValidSlot(slotPosition, item))
            {
                return DoAddItemAtSlot(slotPosition, item);
            }

            return false;
        }

        /// <summary>
        /// Assumes that the slot at specified index is valid and free. Adds the item
        /// to the specified slot available in index.
        /// </summary>
        private bool DoAddItemAtSlot(int slotPosition, Item item)
        {
            // Rejects an item id that already occupies a slot. If any slot holds the same
            // template, that item's quantity grows by the incoming Quantity, but by at least 1 (0
            // adds 1, 5 adds 5), and slotPosition is not used; otherwise the item's id is written
            // to slotPosition.
            if (Contains(item.Id)) return false;

            var dupItem = GetitemByTemplate(item.TemplateId);
            if (dupItem != null)
            {
                dupItem.Quantity += Math.Max(item.Quantity, 1);
            }
            else
            {
                Data.SetSlot(slotPosition, item.Id);
            }

            return true;
        }

        /// <summary>
        /// The slot is read before removal so its item id is still known; the item is then dropped
        /// from both the warehouse and the dynamic game model, unlike Remove, which clears only the
        /// slot entry.
        /// </summary>
        public void RemoveSlot(int slotId)
        {
            Slot slot = Data.GetSlotByPosition(slotId);

            Data.RemoveSlot(slotId);

            itemsWarehouse.Unregister(slot.itemId);
            gameDynamicModel.RemoveItem(slot.itemId);
        }

        /// <summary>
        /// Removes the first slot holding this item's id; the item stays registered in the
        /// warehouse.
        /// </summary>
        public void Remove(Item craftItem)
        {
            foreach (Slot slot in Data._slots.Values)
            {
                if (slot.itemId == craftItem.Id)
                {
                    // Returning right after the removal matters, because continuing the foreach
                    // over _slots after changing the dictionary would throw.
                    Remove(slot);
                    return;
                }
            }
        }

        public void Remove(Slot slot)
        {
            Data.RemoveSlot(slot);
        }

        public bool Contains(string itemId)
        {
            return Data.GetSlotByItemId(itemId) != Slot.NullSlot;
        }

        /// <summary>
        /// The slot check means an item that the warehouse knows but this inventory does not hold
        /// returns null.
        /// </summary>
        public Item GetItemById(string itemId)
        {
            Slot slot = Data.GetSlotByItemId(itemId);
            if (slot != Slot.NullSlot)
            {
                return itemsWarehouse.Find(itemId);
            }

            return null;
        }

        /// <summary>
        /// Finds the slot being used by this item identifier.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The slot in use.</returns>
        public int GetSlotPostion(Item item)
        {
            // If no item of this template is present, the item is registered in the warehouse
            // first. The returned position is the slot of the same-template item already held, or
            // the slot of the item's own id when no such item exists or it is that same item.
            Item itemInInventory = GetitemByTemplate(item.TemplateId);

            if (itemInInventory == null)
                itemsWarehouse.Register(item.Id, item);

            if (itemInInventory == null || itemInInventory.Id == item.Id)
            {
                return Data.GetSlotByItemId(item.Id).position;
            }
            return Data.GetSlotByItemId(itemInInventory.Id).position;
        }
        
        /// <summary>
        /// Finds the slot being used by this item identifier.
        /// </summary>
        /// <param name="itemID">The item identifier.</param>
        /// <returns>The slot in use.</returns>
        public  int GetSlotPostion(string itemID)
        {
            // Position of the first slot, in enumeration order, that holds itemID.
            return Data.GetSlotByItemId(itemID).position;
        }
    }
}
