using System.Collections.Generic;
using UnityEngine;
using Zenject;
using zaltanix.kernel;
using zaltanix.corebase;

namespace zaltanix.game.ui
{
    /// <summary>
    /// <para>This element is responsible for leading the context of the inventory. Since it is blocked the refreshes of the other elements of the inventory that are his subordinates.</para>
    /// </summary>
    public class InventoryWidget : MonoBehaviour
    {
        public RectTransform draggingItemTransform;
        /// <summary>
        /// Elemento responsável por agrupar todo os `slots` da inventory.
        /// </summary>
        public Transform slotsContainer;
        /// <summary>
        /// Prefab de exemplo de um `slot`
        /// </summary>
        public GameObject slotPrefab;
        public GameObject itemPrefab;
        /// <summary>
        /// Elemento responsável por exibir as informações de um tipo de `item`.
        /// </summary>
        public ItemInfoWidget itemInfoWidget;
        /// <summary>
        /// Gets a `list` of <see cref="InventorySlotWidget">InventorySlotWidgets</see>.
        /// </summary>
        public List<InventorySlotWidget> slotWidgets { get; private set; }
        public Inventory inventory { get; private set; }
        public ItemSystem itemSystem { get; private set; }

        /// <summary>
        /// Definindo uma nova referência de <see cref="Inventory">Inventory</see>
        /// </summary>
        /// <param name="newInventory">Nova instância</param>
        public void SetInventory(Inventory newInventory)
        {
            inventory = newInventory;
        }

        /// <summary>
        /// Ativando e configurando todos os componentes responsáveis pela inventory.
        /// </summary>
        public void Enable()
        {
            gameObject.SetActive(true);

            // Slots are gathered from the container's children only on the first Enable; later
            // calls reuse the list.
            if (slotWidgets == null)
            {
                var container = ProjectContext.Instance.Container;

                itemSystem = container.Resolve<ItemSystem>();

                var slots = slotsContainer.childCount;

                slotWidgets = new List<InventorySlotWidget>(slots);

                for (var i = 0; i < slots; i++)
                {
                    var slotWidget = slotsContainer.GetChild(i).GetComponent<InventorySlotWidget>();

                    slotWidget.SetSlotData(this, i);

                    slotWidgets.Add(slotWidget);
                }
            }

            // The info panel is closed on every open so no stale item details stay on screen.
            itemInfoWidget.Disable();

            Refresh();
        }

        /// <summary>
        /// Desativa todos os componentes responsáveis pela inventory.
        /// </summary>
        public void Disable()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Atualiza todos os slots
        /// </summary>
        public void Refresh()
        {
            RefreshSlots();
        }

        /// <summary>
        /// Slot count follows inventory.Size: extra slots past Size are destroyed, missing ones are
        /// created, then every slot is synced to its item. Enable must have run first, since
        /// slotWidgets is only built there.
        /// </summary>
        private void RefreshSlots()
        {
            // destroy the slots in e children from widget (drag), and remove them from list
            for (int i = slotWidgets.Count - 1; i >= inventory.Size; i--)
            {
                var slotWidget = slotWidgets[i];
                if (slotWidget.itemWidget != null)
                {
                    // The item widget is destroyed on its own before the slot, as it may not sit
                    // under the slot's transform while it is dragged.
                    Destroy(slotWidget.itemWidget.gameObject);
                }
                slotWidget.Disable();
                Destroy(slotWidget.gameObject);

                slotWidgets.RemoveAt(i);
            }

            // adds new slots
            for (var i = slotWidgets.Count; i < inventory.Size; i++)
            {
                var slotWidgetGameObject = Instantiate(slotPrefab);
                var slotWidget = slotWidgetGameObject.GetComponent<InventorySlotWidget>();
                var slotTransform = slotWidget.transform;

                slotTransform.SetParent(slotsContainer);
                // SetParent keeps the world scale, so the local scale is reset to one so new slots
                // match the existing ones under the scaled canvas.
                slotTransform.localScale = Vector3.one;
                slotWidget.SetSlotData(this, i);
                slotWidgets.Add(slotWidget);
            }

            // refresh item in slot
            for (var i = 0; i < inventory.Size; i++)
            {
                var slotWidget = slotWidgets[i];

                // The i >= Size test can never be true inside this loop; an empty position is told
                // apart by a null item.
                if (i >= inventory.Size || inventory.GetItemBySlotPosition(i) == null)
                {
                    if (slotWidget.itemWidget != null)
                    {
                        Destroy(slotWidget.itemWidget.gameObject);
                    }

                    slotWidget.SetItem(null);
                }
                else
                {
                    var item = inventory.GetItemBySlotPosition(i);

                    InventoryItemWidget itemWidget = null;
                    // An existing item widget is reused, so a refresh doesn't rebuild widgets for
                    // items that are already shown.
                    if (slotWidget.itemWidget == null)
                    {
                        var itemWidgetGameObject = Instantiate(itemPrefab);
                        itemWidget = itemWidgetGameObject.GetComponent<InventoryItemWidget>();
                    }
                    else
                    {
                        itemWidget = slotWidget.itemWidget;
                    }
                    itemWidget.SetItem(item);

                    slotWidget.SetItem(itemWidget);
                }

                slotWidget.Enable();
            }
        }
    }
}
