/*
 * Draws one inventory item inside a slot and lets the user drag it with the left button. A click
 * opens the owning inventory's item info widget. Pointer down records the grab offset. During a
 * drag, the widget moves under the inventory's dragging transform and follows the mouse. On
 * release, the target decides the outcome: a slot that can store the item triggers a move or swap,
 * a remove slot deletes the item, and anything else snaps the widget back. ItemSystem is called
 * before slot widgets are rewired, and a failure code leaves the widgets where they were.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using zaltanix.corebase;

namespace zaltanix.game.ui
{
    public class InventoryItemWidget : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IDragHandler, IEndDragHandler
    {
        public Image icon;
        public TMP_Text quantityLabel;

        private RectTransform _rectTransform;
        private CanvasGroup _canvasGroup;
        /// <summary>
        /// The grab point in the widget's local space; subtracting it while dragging keeps the
        /// widget from jumping so its pivot sits under the cursor.
        /// </summary>
        private Vector2 _pointerOffset;
        private GameObject _oldSlot;
        private InventoryWidget _inventoryWidget;

        public Item item { get; private set; }

        public InventorySlotWidget slot { get; private set; }

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        /// <summary>
        /// Clears the item and the inventory widget reference; both must be set again before the
        /// widget is clicked or dragged.
        /// </summary>
        void OnDisable()
        {
            item = null;
            _inventoryWidget = null;
        }

        public void Enable()
        {
            gameObject.SetActive(true);
        }

        public void Disable()
        {
            item = null;
            gameObject.SetActive(false);
        }

        public void SetItem(Item newItem)
        {
            item = newItem;
            Refresh();
        }

        public void SetInventoryWidget(InventoryWidget inventoryWidget)
        {
            _inventoryWidget = inventoryWidget;
        }

        /// <summary>
        /// Snaps the widget into the new slot immediately.
        /// </summary>
        public void SetSlot(InventorySlotWidget newSlot)
        {
            slot = newSlot;
            ResetPosition();
        }

        public void Refresh()
        {
            // Requires a non-null item; the label shows the item data's quantity.
            quantityLabel.text = item.Data.quantity.ToString();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                ItemInfoWidget itemInfoWidget = _inventoryWidget.itemInfoWidget;
                itemInfoWidget.SetItem(item);
                itemInfoWidget.Enable();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform,
                    eventData.position, eventData.pressEventCamera, out _pointerOffset);
                _oldSlot = transform.parent.gameObject;
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            // _rectTransform is assigned in Awake, and a drag is ignored if it is missing.
            if (_rectTransform == null)
            {
                return;
            }

            if (eventData.button == PointerEventData.InputButton.Left)
            {
                _rectTransform.SetAsLastSibling();

                // Reparenting takes the widget out of its slot so it can move freely across slots
                // and inventories.
                transform.SetParent(_inventoryWidget.draggingItemTransform);

                // Raycasts pass through the dragged widget, so at drop time pointerEnter reports
                // the slot under it rather than the widget itself.
                _canvasGroup.blocksRaycasts = false;

                Vector2 pos;

                // The position uses Input.mousePosition; for example, with the pointer at local
                // (50, 20) and a grab offset of (10, 5), the widget is placed at (40, 15).
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_inventoryWidget.draggingItemTransform, Input.mousePosition, eventData.pressEventCamera, out pos))
                {
                    _rectTransform.localPosition = pos - _pointerOffset;
                }
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                // Raycast blocking is restored before the drop is resolved, so the widget is
                // clickable again whatever the outcome.
                _canvasGroup.blocksRaycasts = true;

                InventorySlotWidget inventorySlot = null;

                // When the drop lands on no object at all, the widget goes back to its slot.
                if (eventData.pointerEnter != null)
                {
                    inventorySlot = eventData.pointerEnter.GetComponent<InventorySlotWidget>();

                    // CanStoreItem asks the target slot's inventory whether this item is valid in
                    // that slot.
                    if (inventorySlot != null && inventorySlot.CanStoreItem(item))
                    {
                        TrySwapItems(inventorySlot);
                    }
                    else if (eventData.pointerEnter.GetComponent<RemoveItemSlotWidget>())
                    {
                        RemoveItem();
                    }
                    else
                    {
                        ResetPosition();
                    }
                }
                else
                {
                    ResetPosition();
                }
            }
        }

        private void TrySwapItems(InventorySlotWidget newSlot)
        {
            var draggedItem = item;

            if (newSlot.itemWidget != null)
            {
                var targetItem = newSlot.itemWidget.item;

                bool sameOwner = draggedItem.Template.id == targetItem.Template.id;

                // Dropping onto a slot that holds an equal item returns the widget home, and
                // ItemSystem is not called.
                if (draggedItem.Equals(targetItem))
                {
                    ResetPosition();

                    return;                    
                }

                var idOriginInventory = slot.inventoryWidget.inventory.Id;
                var idOriginInventorySlot = slot.slotId;

                var idTargetInventory = newSlot.inventoryWidget.inventory.Id;
                var idTargetInventorySlot = newSlot.slotId;

                // The model is changed first; slot widgets are swapped only after MoveOrSwap
                // returns ItemsNone.
                var errorCode = _inventoryWidget.itemSystem.MoveOrSwap(idOriginInventory, idOriginInventorySlot, idTargetInventory, idTargetInventorySlot);

                if (errorCode != ErrorCodes.ItemsNone)
                {
                    Debug.LogError("errorCode: " + errorCode);
                    ResetPosition();
                    return;
                }

                // SwapItems re-parents both widgets through SetItem and SetSlot, so each widget
                // snaps into its new slot.
                slot.SwapItems(newSlot);
            }
            else
            {
                var idOriginInventory = slot.inventoryWidget.inventory.Id;
                var idOriginInventorySlot = slot.slotId;

                var idTargetInventory = newSlot.inventoryWidget.inventory.Id;
                var idTargetInventorySlot = newSlot.slotId;

                // An empty target slot uses the same MoveOrSwap call with the origin and target
                // ids.
                var errorCode = _inventoryWidget.itemSystem.MoveOrSwap(idOriginInventory, idOriginInventorySlot, idTargetInventory, idTargetInventorySlot);

                if (errorCode != ErrorCodes.ItemsNone)
                {
                    Debug.LogError("errorCode: " + errorCode);
                    ResetPosition();
                    return;
                }

                newSlot.SetItem(this);
                slot.SetItem(null);
            }
        }

        private void RemoveItem()
        {
            var originInventoryId = slot.inventoryWidget.inventory.Id;

            // Removes the item's full quantity from the origin inventory slot, then clears the
            // slot widget and destroys this widget.
            _inventoryWidget.itemSystem.Remove(originInventoryId, slot.slotId, item.Quantity);

            slot.SetItem(null);

            Free();
        }
   
        /// <summary>
        /// SetParent keeps world transform by default, so local scale and position are reset
        /// explicitly to centre the widget in its slot at unit scale.
        /// </summary>
        public void ResetPosition()
        {
            _rectTransform.SetParent(slot.transform);
            _rectTransform.localScale = Vector3.one;
            _rectTransform.localPosition = Vector2.zero;
        }

        public void Free()
        {
            Destroy(gameObject);
        }
    }

}
