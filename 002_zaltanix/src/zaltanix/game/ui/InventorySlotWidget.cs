/*
 * One slot of an inventory widget, holding at most one item widget. SetSlotData and SetItem pass
 * the owning inventory widget on to the item widget, and SetItem also makes that item widget adopt
 * this slot and snap into it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using zaltanix.corebase;

namespace zaltanix.game.ui
{
    public class InventorySlotWidget : MonoBehaviour
    {
        public InventoryItemWidget itemWidget;

        public InventoryWidget inventoryWidget { get; private set; }
        public int slotId { get; private set; }

        public void Enable()
        {
            gameObject.SetActive(true);
        }

        public void Disable()
        {
            gameObject.SetActive(false);

            // Disabling clears the owner and sets the slot id to -1.
            SetSlotData(null, -1);

            SetItem(null);
        }

        public void SetSlotData(InventoryWidget newInventoryWidget, int newSlotIndex)
        {
            inventoryWidget = newInventoryWidget;
            slotId = newSlotIndex;

            // An item widget that is already present is handed the new owner as well.
            if (itemWidget != null)
            {
                itemWidget.SetInventoryWidget(inventoryWidget);
            }
        }

        public void SetItem(InventoryItemWidget newItem)
        {
            itemWidget = newItem;

            if (itemWidget != null)
            {
                itemWidget.SetInventoryWidget(inventoryWidget);
                itemWidget.SetSlot(this);
            }
        }

        /// <summary>
        /// Uses a temporary so neither widget is lost, and each SetItem repositions the widget it
        /// receives.
        /// </summary>
        public void SwapItems(InventorySlotWidget otherSlot)
        {
            var tempItem = itemWidget;

            SetItem(otherSlot.itemWidget);
            otherSlot.SetItem(tempItem);
        }

        public bool CanStoreItem(Item item)
        {
            // Requires inventoryWidget to be set and passes the check to the inventory's
            // IsValidSlot for this slot id.
            return inventoryWidget.inventory.IsValidSlot(slotId, item);
        }
    }
}
