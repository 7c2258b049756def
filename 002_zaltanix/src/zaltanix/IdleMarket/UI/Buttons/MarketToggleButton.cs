/*
 * Initialize wires the click handler and starts the button deselected, so it should run before the
 * button is used. Only a click raises onSelected, never a direct call to Select.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Zaltanix.IdleMarket.UI.Buttons
{
    /// <summary>
    /// A tab-like button. Select and Deselect only change its look; a click selects it and raises
    /// onSelected.
    /// </summary>
    public class MarketToggleButton : MarketButton
    {
        /// <summary>
        /// A concrete subclass, because Unity cannot serialize a generic UnityEvent directly.
        /// </summary>
        [Serializable] public class ToggleSelectedEvent : UnityEvent<MarketToggleButton> { }

        [SerializeField] private GameObject _selectedArea;
        [SerializeField] private GameObject _deselectedArea;

        public ToggleSelectedEvent onSelected = new ToggleSelectedEvent();

        public bool IsSelected { get; private set; }

        public void Initialize()
        {
            // Removing first keeps a single handler when Initialize runs more than once.
            onClick.RemoveListener(OnClicked);
            onClick.AddListener(OnClicked);
            Deselect();
        }

        /// <summary>
        /// Replaces Selectable.Select without calling the base, so the EventSystem's selection is
        /// not moved.
        /// </summary>
        public override void Select()
        {
            IsSelected = true;
            if (_selectedArea != null) _selectedArea.SetActive(true);
            if (_deselectedArea != null) _deselectedArea.SetActive(false);
        }

        public void Deselect()
        {
            IsSelected = false;
            if (_selectedArea != null) _selectedArea.SetActive(false);
            if (_deselectedArea != null) _deselectedArea.SetActive(true);
        }

        private void OnClicked()
        {
            Select();
            onSelected.Invoke(this);
        }
    }
}
